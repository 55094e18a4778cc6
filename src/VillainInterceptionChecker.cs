using System.Collections;
using UnityEngine;

/// <summary>
/// Reports an interception to the root VillainController while the hero is inside this trigger,
/// then ignores further reports for interval seconds.
/// </summary>
public class VillainInterceptionChecker : MonoBehaviour
{
    VillainController villainController;

    public float interval = 3.0f;

    private bool enableCheck = true;

    IEnumerator Wait(float second)
    {
        if (!this.enableCheck)
        {
            yield break;
        }

        enableCheck = false;

        yield return new WaitForSeconds(second);

        enableCheck = true;
    }

    void Start()
    {
        this.villainController = gameObject.transform.root.gameObject.GetComponent<VillainController>();
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (!this.enableCheck)
        {
            return;
        }

        if (collider.gameObject.CompareTag("Hero") == false)
        {
            return;
        }

        this.villainController.Interception();

        // Wait clears enableCheck for interval seconds, so repeated stay events in that time
        // return early.
        StartCoroutine(Wait(interval));
    }
}
