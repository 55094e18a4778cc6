/*
 * Eases an orthographic camera's size toward half the distance reported by a MoveCenterPosition on
 * the same object, clamped between 4.5 and 7, so the view widens as that distance grows. Start
 * snaps straight to the target; Update then closes 30% of the remaining gap each frame.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour 
{
	private const float kDistanceMin = 0;
	private const float kDistanceMax = 14;

	private const float kOrthoGraphicSizeMin = 4.5f;
	private const float kOrthoGraphicSizeMax = 7;

	private const float kZoomRate = 0.8f;
	private const float kLerpRate = 0.3f;

    [HideInInspector]
	public GameObject gameCamera;
	private Camera cameraComponent;

	private MoveCenterPosition moveCenterPosition;
	void Start () 
	{
		// カメラコンポーネント取得
		cameraComponent = gameCamera.GetComponent<Camera> ();
		// 重心位置取得
		moveCenterPosition = GetComponent<MoveCenterPosition> ();
		// 更新
		UpdateCameraZoom (1.0f);
	}

	void Update () 
	{
		UpdateCameraZoom (kLerpRate);
	}

	private void UpdateCameraZoom(float lerpRate)
	{
		float minRange = kOrthoGraphicSizeMin;
		// With zero distance the floor drops to 4.5 × 0.8 = 3.6, a closer zoom than any positive
		// distance allows.
		if (moveCenterPosition.distance <= 0) 
		{
			minRange *= kZoomRate;
		}

		float distance = Mathf.Clamp (moveCenterPosition.distance, kDistanceMin, kDistanceMax);

		// 重心位置との差から目標サイズ設定
		float targetSize = Mathf.Clamp(distance * 0.5f, minRange, kOrthoGraphicSizeMax);
		cameraComponent.orthographicSize = Mathf.Lerp (cameraComponent.orthographicSize, targetSize, lerpRate);
	}
}
