/*
 * Scrolls the minimap texture so it follows the player: the offset is the player's x and z divided
 * by longerlength, minus 0.25. Start reads the handedness setting and, when config_ex is on, a
 * saved screen position.
 */
using UnityEngine;

public class minimap : MonoBehaviour {
    Transform playerpos;

    bool prepreleft, preleft;
    static bool leftf = false;

    Renderer red;

    float mapcenter_x, mapcenter_y;

    //ランドスケープの長い方の辺の長さ
    public float longerlength = 500;

    void Start() {
        playerpos = GameObject.Find("Player").transform;
        GameSetting gs = new GameSetting();
        savedata.GetSetting(gs);
        leftf = gs.lefthand;
        preleft = leftf;
        prepreleft = leftf;

        //位置の設定
        if (PreviewLabs.PlayerPrefs.GetBool("config_ex", false) == true) {

            transform.position = new Vector3(PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.x", transform.position.x), PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.y", transform.position.y), transform.position.z);
            // Maps the saved 0..1 position to local offsets, ×18 across and ×10 up around centre
            // 0.5: 0.75 becomes 4.5 across.
            transform.localPosition = new Vector3((transform.position.x - 0.5f) * 18, (transform.position.y - 0.5f) * 10, 2.773462f);

        }

        red = gameObject.GetComponent<Renderer>();


    }

    void Update() {

        //テクスチャーをプレーヤーの位置によって スクロールさせる。
        mapcenter_x = playerpos.position.x / longerlength;
        mapcenter_x -= 0.25f;

        mapcenter_y = playerpos.position.z / longerlength;
        mapcenter_y -= 0.25f;

        red.material.SetTextureOffset("_MainTex", new Vector2(mapcenter_x, mapcenter_y));
    }

    /// <summary>
    /// Keeps GameSetting.temleft from the last two frames.
    /// </summary>
    void LateUpdate() {
        prepreleft = preleft;

        preleft = GameSetting.temleft;
    }
}
