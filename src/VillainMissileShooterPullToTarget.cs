/*
 * Drags this object's rigidbody toward the missile shooter's current targetPoint plus
 * targetOffset. The force has a constant size of kPullForce and is applied every physics step, so
 * none while paused.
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

    private void FixedUpdate()
    {
        // The Vector3 result is cast to Vector2, dropping z. Normalising makes a target 10 units
        // away pull exactly as hard as one 1 unit away.
        Vector2 force = villainMissileShooter.targetPoint + targetOffset - transform.position;
        force.Normalize();
        force *= kPullForce;
        myRigidbody.AddForce( force, ForceMode2D.Force );
    }
    #endregion
}
