/*
 * Draws a two-point line between target1 and target2. The line is updated each frame from their
 * world positions and uses the configured sorting layer and order.
 */
using UnityEngine;

public class LineRendererPointSetter : MonoBehaviour
{
	public GameObject target1;
	public GameObject target2;

	public string overwriteSortingLayerName = "bg";
	public int overwriteSortingOrder = 0;

	private LineRenderer lineRenderer;

	private void Start()
	{
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.enabled = true;
		lineRenderer.SetVertexCount(2);

		lineRenderer.sortingLayerName = overwriteSortingLayerName;
		lineRenderer.sortingOrder = overwriteSortingOrder;
	}

	private void Update()
	{
		// Positions refresh only while the renderer is enabled, so disabling it elsewhere freezes
		// and hides the line.
		if(lineRenderer.enabled)
		{
			lineRenderer.SetPosition(0, target1.transform.position);
			lineRenderer.SetPosition(1, target2.transform.position);
		}
	}
}
