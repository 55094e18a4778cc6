/*
 * Tracks whether each of the hero's two feet (heroRightReg, heroLeftReg) is attached to the
 * ground. It attaches a foot by adding a HingeJoint2D pinned at the foot's world position, and
 * DisconnectGround removes those joints. ConnectGround runs on contact and calls hinge-limit
 * delegates that HeroFaceDownMoveController assigns in its Start, so that Start must run before
 * any contact or death. DisconnectGround clears both feet and the jump flag and opens a 0.5 second
 * window in which ConnectGround ignores contacts. HeroWin stiffens the whole hierarchy upright.
 * HeroDead blocks reconnection for good, applies the dead limits and shows blood effects held at a
 * fixed rotation every frame.
 */
using UnityEngine;
using System.Collections;

public class HeroController : HeroControlUnit
{
    /// <summary>
    /// Length of the no-reconnect window that CheckDisableGroundConnection opens after every
    /// DisconnectGround.
    /// </summary>
    private const float kDisableGroundConnectionWait = 0.5f;

    /// <summary>
    /// Break force of a foot joint added by AddHingeJoint. The smaller value below is used once
    /// HeroWin has set isStandUp.
    /// </summary>
    private const float kAddHingeJointBreakForce = 1600.0f;
    private const float kWinAddHingeJointBreakForce = 200.0f;

    /// <summary>
    /// When set, holding the right button makes ConnectGround return before applying limits or
    /// enabling jump.
    /// </summary>
    public bool kIsDisableConnectGroundWhenRightTap;
    /// <summary>
    /// When set, ConnectGround never adds joints. It only flags both feet grounded and enables
    /// jump.
    /// </summary>
    public bool kIsDisableConnectGroundAlways;

    public float kAttackPower = 5.0f;

    public delegate void SetOnGroundHingeLimitsDelegate();
    /// <summary>
    /// Assigned from HeroFaceDownMoveController.Start and invoked with no null check, so a contact
    /// before that assignment throws.
    /// </summary>
    public SetOnGroundHingeLimitsDelegate setOnGroundHingeLimitsDelegate;

    public delegate void SetOnGroundHingeLimitsRightDelegate();
    public SetOnGroundHingeLimitsDelegate setOnGroundHingeLimitsRightDelegate;

    public delegate void SetOnGroundHingeLimitsLeftDelegate();
    public SetOnGroundHingeLimitsDelegate setOnGroundHingeLimitsLeftDelegate;

    public delegate void SetDeadHingeLimitsDelegate();
    public SetOnGroundHingeLimitsDelegate setDeadHingeLimitsDelegate;

    public string heroPosePrefabName;
    public GameObject heroRightReg;
    public GameObject heroLeftReg;
    public GameObject bloodEffect;
    public GameObject firstBloodEffect;

    [HideInInspector]
    public GameObject villain;

    private bool isOnGroundRight;
    private bool isOnGroundLeft;

    private bool isRightTap;
    /// <summary>
    /// Holds the HingeJoint2D that AddHingeJoint added to the right foot. DisconnectGround destroys
    /// it and sets it to null.
    /// </summary>
    private Component heroRightRegJoint;
    private Component heroLeftRegJoint;

    private bool isEnebleJump;

    /// <summary>
    /// True during the window after a disconnect. ConnectGround ignores all contacts while it is
    /// set.
    /// </summary>
    private bool isDisableGroundConnection;

    private bool isDead;
    /// <summary>
    /// Set only by HeroWin. It makes AddHingeJoint use the weaker break force from then on.
    /// </summary>
    private bool isStandUp;

    private Vector3 kBloodEffectRotation = new Vector3(270.0f, 0, 0);

    public bool IsDead()
    {
        return isDead;
    }

    public bool IsOnGround()
    {
        // True if either foot is flagged grounded, whether or not a joint exists.
        return isOnGroundRight || isOnGroundLeft;
    }

    public bool IsOnGroundRight()
    {
        return isOnGroundRight;
    }

    public bool IsOnGroundLeft()
    {
        return isOnGroundLeft;
    }

    public bool IsEnableJump()
    {
        return isEnebleJump;
    }

    public GameObject HeroPoseInstantiate()
    {
        // Loads by name from a Resources folder. A missing prefab makes the load return null, and
        // Instantiate then fails.
        GameObject heroPose = (GameObject)Resources.Load("LimpHero/Prefabs/Hero/" + heroPosePrefabName);
        GameObject newHeroPose = Object.Instantiate(heroPose);
        // Copies the prefab's name so the instance lacks the "(Clone)" suffix that Instantiate
        // appends.
        newHeroPose.name = heroPose.name;

        return newHeroPose;
    }

    override public void RightButtonDown()
    {
        isRightTap = true;
    }

    override public void RightButtonUp()
    {
        isRightTap = false;
    }
	
    /// <summary>
    /// Walks the transform tree depth-first and applies each step to every node that has the
    /// matching component.
    /// </summary>
    private void HeroStandUp(Transform t)
    {
        Rigidbody2D r2d = t.GetComponent<Rigidbody2D>();
        if (r2d != null)
        {
            // Only the two foot objects become heavy (mass 300), level and motionless, which
            // plants them while the rest of the body is locked.
            if (t.name == "HeroRightReg" || t.name == "HeroLeftReg")
            {
                r2d.mass = 300.0f;
                r2d.MoveRotation(0);
                r2d.velocity = Vector2.zero;
            }
        }

        HingeJoint2D hj2d = t.GetComponent<HingeJoint2D>();
        if (hj2d != null)
        {
            // A range of 0..0 pins each hinge at its rest angle.
            GameUtil.SetHingeLimit(t.gameObject, 0.0f, 0.0f);
        }

        WheelJoint2D wj2d = t.GetComponent<WheelJoint2D>();
        if (wj2d != null)
        {
            wj2d.useMotor = false;

            // suspension is a struct, so it must be copied, edited and assigned back for the
            // change to take effect.
            JointSuspension2D jointSuspension2D = wj2d.suspension;
            jointSuspension2D.frequency = 10.0f;
            wj2d.suspension = jointSuspension2D;
        }

        foreach (Transform child in t)
        {
            HeroStandUp(child);
        }
    }

    public void HeroWin()
    {
        // Removes the foot joints first, which also opens the 0.5 second window, before the body
        // is locked upright.
        DisconnectGround();

        // 人を立たせる
        HeroStandUp(transform);

        // Any foot joint added after this uses the 200 break force instead of 1600.
        isStandUp = true;
    }

    public void HeroDead()
    {
        // Set first, so ConnectGround rejects every later contact, even after the disconnect
        // window ends.
        isDead = true;
        DisconnectGround();
        setDeadHingeLimitsDelegate();
        bloodEffect.SetActive(true);
        firstBloodEffect.SetActive(true);
        // This coroutine never ends, so the blood effects keep their fixed rotation for the rest
        // of the object's life.
        StartCoroutine(UpdateBloodEffectRotation());
    }

    public void NoConnectLanding(GameObject gameObject, bool isEnableStepOn)
    {
        // Lets a foot landing on a surface that allows stepping enable jumping without adding a
        // joint. Contacts from other body parts are ignored.
        if (isEnableStepOn) {
            if (gameObject == heroRightReg || gameObject == heroLeftReg) {
                isEnebleJump = true;
            }
        }
    }

    public void DisconnectGround()
    {
        // The implicit bool test skips a reference that is null or whose joint Unity has already
        // destroyed.
        if (isOnGroundRight && heroRightRegJoint) {
            Destroy(heroRightRegJoint);
            heroRightRegJoint = null;
        }
        // The flag is cleared even when there was no joint to remove.
        isOnGroundRight = false;

        if (isOnGroundLeft && heroLeftRegJoint) {
            Destroy(heroLeftRegJoint);
            heroLeftRegJoint = null;
        }
        isOnGroundLeft = false;

        isEnebleJump = false;

        // A second call within 0.5 seconds does not restart the timer, because the coroutine exits
        // at once while a window is already running.
        StartCoroutine(CheckDisableGroundConnection(kDisableGroundConnectionWait));
    }

    public void ConnectGround(GameObject gameObject)
    {
        if (isDead || isDisableGroundConnection) {
            return;
        }

        // This branch applies limits and marks both feet grounded whichever object touched, and it
        // returns before the right-tap check.
        if (kIsDisableConnectGroundAlways) {
            isEnebleJump = true;
            isOnGroundRight = true;
            isOnGroundLeft = true;

            // 当たった時の人の関節設定
            setOnGroundHingeLimitsDelegate();

            // 右足、もしくは左足が接地した時の関節設定
            if (gameObject == heroRightReg) {
                setOnGroundHingeLimitsRightDelegate();
            }
            if (gameObject == heroLeftReg) {
                setOnGroundHingeLimitsLeftDelegate();
            }

            return;
        }

        // 右クリックで物に引っ付かない時は処理を抜ける
        if (kIsDisableConnectGroundWhenRightTap && isRightTap) {
            return;
        }

        // 当たった時の人の関節設定
        setOnGroundHingeLimitsDelegate();

        // 右足、もしくは左足が接地した時の関節設定
        if (gameObject == heroRightReg || gameObject == heroLeftReg) {
            // A contact from any other body part skips this block but still reaches the line that
            // enables jump.
            if (gameObject == heroRightReg) {
                // 右足関節設定
                setOnGroundHingeLimitsRightDelegate();
                // Only the first contact of each foot adds a joint. Later contacts while attached
                // just reapply the foot limits.
                if (!isOnGroundRight) {
                    heroRightRegJoint = AddHingeJoint(heroRightReg);
                    isOnGroundRight = true;
                }
            }
            if (gameObject == heroLeftReg) {
                // 左足関節設定
                setOnGroundHingeLimitsLeftDelegate();
                if (!isOnGroundLeft) {
                    heroLeftRegJoint = AddHingeJoint(heroLeftReg);
                    isOnGroundLeft = true;
                }
            }
        }

        // ジャンプを有効にする
        isEnebleJump = true;
    }

    private IEnumerator UpdateBloodEffectRotation()
    {
        while (true)
        {
            // Forces the effect to Euler(270, 0, 0) in world space every frame, undoing any
            // rotation inherited from the tumbling parent.
            if (bloodEffect.activeSelf) {
                bloodEffect.transform.rotation = Quaternion.Euler(kBloodEffectRotation);
            }
            if (firstBloodEffect.activeSelf) {
                firstBloodEffect.transform.rotation = Quaternion.Euler(kBloodEffectRotation);
            }
            yield return null;
        }
    }

    private IEnumerator CheckDisableGroundConnection(float second)
    {
        // Only one window runs at a time. The flag marks the running one.
        if (isDisableGroundConnection) {
            yield break;
        }

        isDisableGroundConnection = true;
        yield return new WaitForSeconds(second);
        isDisableGroundConnection = false;
    }

    private HingeJoint2D AddHingeJoint(GameObject reg)
    {
        // Limits of 0..0 lock the foot's angle relative to the world. The joint has no connected
        // body, so connectedAnchor is in world coordinates and pins the foot where it touched.
        HingeJoint2D hingeJoint2D = reg.AddComponent<HingeJoint2D>();
        hingeJoint2D.useLimits = true;

        JointAngleLimits2D jointAngleLimits2D = new JointAngleLimits2D();
        jointAngleLimits2D.min = 0;
        jointAngleLimits2D.max = 0;
        hingeJoint2D.limits = jointAngleLimits2D;

        // A pull beyond this force breaks the joint. Example: 1600 normally, or 200 after HeroWin.
        hingeJoint2D.breakForce = isStandUp ? kWinAddHingeJointBreakForce : kAddHingeJointBreakForce;
        hingeJoint2D.anchor = Vector2.zero;
        hingeJoint2D.connectedAnchor = reg.transform.position;

        return hingeJoint2D;
    }
}
