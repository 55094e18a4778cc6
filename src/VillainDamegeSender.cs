/*
 * Passes every frame of trigger or collision contact on this part to the VillainController at the
 * root of the hierarchy, scaled by damageRate. The controller's super armor limits how often that
 * contact actually deals damage.
 */
using UnityEngine;

public class VillainDamegeSender : MonoBehaviour
{
    VillainController villainController;

    public float damageRate = 1;

    void Start()
    {
        // The topmost object in the hierarchy must carry the VillainController, or the contact
        // handlers have no target.
        this.villainController = gameObject.transform.root.gameObject.GetComponent<VillainController>();
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        this.villainController.HitPenetrationAttack(collider, this.damageRate);
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        this.villainController.HitDirectAttack(collision, this.damageRate);
    }
}
