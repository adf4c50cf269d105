/*
 * Turns the minimap arrow to match the player's heading and places it like the minimap from the
 * saved position.
 */
using UnityEngine;

// 矢印ビルボード
public class playerarrow : MonoBehaviour {

    Transform pl;

    bool prepreleft, preleft;
    static bool leftf = false;

    float halfpi;

    void Start() {
        halfpi = 1.5707964f;
        pl = GameObject.Find("Player").transform;
        GameSetting gs = new GameSetting();
        savedata.GetSetting(gs);
        leftf = gs.lefthand;
        preleft = leftf;
        prepreleft = leftf;

        if (PreviewLabs.PlayerPrefs.GetBool("config_ex", false) == true) {

            transform.position = new Vector3(PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.x", transform.position.x), PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.y", transform.position.y), transform.position.z);
            transform.localPosition = new Vector3((transform.position.x - 0.5f) * 18, (transform.position.y - 0.5f) * 10, 2.606819f);
        }

    }

    void Update() {


        // Rotates about local z by the negated player yaw: a yaw of 90 gives a z angle of -90.
        transform.localRotation = Quaternion.Euler(0, 0, -pl.eulerAngles.y);


    }

    void LateUpdate() {
        prepreleft = preleft;

        preleft = GameSetting.temleft;
    }
}
