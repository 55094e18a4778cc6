/*
 * Drags this object's rigidbody toward the missile shooter's current targetPoint plus
 * targetOffset. The force has a constant size of kPullForce, is applied every frame, and is scaled
 * to zero by Time.timeScale while paused.
 */
using UnityEngine;

public class VillainMissileShooterPullToTarget : MonoBehaviour
{
    /************************************************************************************************/
    #region INSPECTOR
    public VillainMissileShooter villainMissileShooter;
    public float kPullForce = 100f;
    public Vector3 targetOffset;
    #endregion

    /************************************************************************************************/
    #region VARIABLE
    private Rigidbody2D myRigidbody = null;
    #endregion

    /************************************************************************************************/
    #region UNITY
    private void Start()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // The Vector3 result is cast to Vector2, dropping z. Normalising makes a target 10 units
        // away pull exactly as hard as one 1 unit away.
        Vector2 force = villainMissileShooter.targetPoint + targetOffset - transform.position;
        force.Normalize();
        force *= Time.timeScale;
        force *= kPullForce;
        myRigidbody.AddForce( force, ForceMode2D.Force );
    }
    #endregion
}
