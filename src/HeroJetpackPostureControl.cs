/*
 * While the right button is held, each physics step turns controllObject's Rigidbody2D part of the
 * way toward 0° or toward 290°, depending on its current z angle.
 */
using UnityEngine;

public class HeroJetpackPostureControl : HeroControlUnit
{
    public GameObject controllObject;
    private bool isEnableControll;

    public float controlRate = 0.8f;

    override public void RightButtonDown()
    {
        isEnableControll = true;
    }

    override public void RightButtonUp()
    {
        isEnableControll = false;
    }

    private void FixedUpdate()
    {
        if (!isEnableControll) {
            return;
        }

        Rigidbody2D rb2d = controllObject.GetComponent<Rigidbody2D>();
        if (rb2d) {
            // eulerAngles.z lies in 0..360. Angles from 90 up to 200 leave toAngle at -1, so no
            // correction happens.
            float controllObjectAngle = controllObject.transform.eulerAngles.z;
            float toAngle = -1;

            // 200以上300未満で290度方向に補正する
            if (controllObjectAngle >= 200 && controllObjectAngle < 300) {
                toAngle = 290;
            // 0以上90未満、300以上360未満で0度方向に補正する
            } else if ((controllObjectAngle >= 0 && controllObjectAngle < 90) || (controllObjectAngle >= 300 && controllObjectAngle < 360)) {
                toAngle = 0;
            }

            // 補正する必要がある
            if (toAngle >= 0) {
                // Moves a fraction of the way along the shortest arc. Example: 250 with rate 0.8
                // gives 282, and 330 gives 354.
                float newAngle = Mathf.LerpAngle(controllObjectAngle, toAngle, controlRate);
                rb2d.MoveRotation(newAngle);
            }
        }
        
    }
}
