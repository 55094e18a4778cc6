using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// TestAd
/// </summary>
public class TestAd : MonoBehaviour
{
	#region serialize params
	[SerializeField, Header("Adfurikun")]
	AdfurikunUtility adfurikunUtility;

	[SerializeField]
	AdfurikunMovieRewardUtility adfurikunMovieRewardUtility;

	[SerializeField]
	AdfurikunInfo[] customAdInfos;

	[SerializeField, Header("UI")]
	Button showBannerButton;

	[SerializeField] Button hideBannerButton;

	[SerializeField] Button showBannerBigButton;

	[SerializeField] Button hideBannerBigButton;

	[SerializeField] Button showBannerCustomButton;

	[SerializeField] Button hideBannerCustomButton;

	[SerializeField] Button showInterButton;

	[SerializeField] Button cancelInterButton;

	[SerializeField] Button playMovieRewardButton;
	#endregion

	[System.Serializable]
	public class AdfurikunInfo
	{
		public string iPhoneAppId = string.Empty;
		public string androidAppId = string.Empty;
		public Rect rect = new Rect();
		public AdfurikunBannerAd.AndroidTransition transition;
		public bool visible = false;

		public string AppId
		{
			get
			{
				string retAppId = string.Empty;
				if (Application.platform == RuntimePlatform.Android)
				{
					retAppId = androidAppId;
				}
				return retAppId;
			}
		}

		public Rect AdjustRect
		{
			get
			{
				Rect adjustRect = rect;
				{
					if (Application.platform == RuntimePlatform.Android)
					{
						var metrics = GetAndroidMetrics();
						if (metrics != null)
						{
							float scale = (float)metrics ["density"];
							int width = (int)metrics ["widthPixels"];
							adjustRect.width = rect.width * scale;
							adjustRect.height = rect.height * scale;
							adjustRect.x = (width - adjustRect.width) / 2;
							adjustRect.y = rect.y * scale;
						}
					}
				}
				return adjustRect;
			}
		}

		#if UNITY_ANDROID
		Hashtable GetAndroidMetrics()
		{
			AndroidJavaObject def = null;
			AndroidJavaObject metrics = null;
			AndroidJavaObject wm = null;
			AndroidJavaClass pc = null;
			AndroidJavaObject currentActivity = null;

			if (Application.platform == RuntimePlatform.Android)
			{
				pc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				if(pc != null) {
					currentActivity = pc.GetStatic<AndroidJavaObject>("currentActivity");
					if((currentActivity != null)) {
						wm = currentActivity.Call<AndroidJavaObject>("getWindowManager");

						if (wm != null)
						{
							def = wm.Call<AndroidJavaObject>("getDefaultDisplay");

							if (def != null)
							{
								metrics = new AndroidJavaObject("android.util.DisplayMetrics");
								def.Call("getMetrics", new object[] { metrics });
							}
						}

						if (metrics != null)
						{
							float density = metrics.Get<float>("density");
							int widthPixels = metrics.Get<int>("widthPixels");
							int heightPixels = metrics.Get<int>("heightPixels");

							var values = new Hashtable();
							values.Add("density", density);
							values.Add("widthPixels", widthPixels);
							values.Add("heightPixels", heightPixels);
							return values;
						}
					}
				}
			}
			return null;
		}
		#else
		Hashtable GetAndroidMetrics()
		{
			return null;
		}
		#endif
	}

	void Start()
	{
		showBannerButton.onClick.AddListener(() => 
			{
				adfurikunUtility.showBannerAd(0);				
			});
		hideBannerButton.onClick.AddListener(() => 
			{
				adfurikunUtility.hideBannerAd(0);
			});

		showBannerBigButton.onClick.AddListener(() => 
			{
				adfurikunUtility.showBannerAd(1);
			});
		hideBannerBigButton.onClick.AddListener(() => 
			{
				adfurikunUtility.hideBannerAd(1);
			});

		showBannerCustomButton.onClick.AddListener(() => 
			{
				for (int i = 0; i < customAdInfos.Length; i++) 
				{
					adfurikunUtility.showCustomSizeAd(i);
				}
			});
		hideBannerCustomButton.onClick.AddListener(() => 
			{
				for (int i = 0; i < customAdInfos.Length; i++) 
				{
					adfurikunUtility.hideCustomSizeAd(i);
				}
			});

		showInterButton.onClick.AddListener(() => 
			{
				adfurikunUtility.showIntersAd(gameObject, 0);
			});
		cancelInterButton.onClick.AddListener(() => 
			{
				adfurikunUtility.cancelIntersAd();
			});

		playMovieRewardButton.onClick.AddListener(() => 
			{
				adfurikunMovieRewardUtility.playMovieReward();
			});

		if ( customAdInfos != null )
		{
			for ( int i = 0; i < customAdInfos.Length; i++ )
			{
				var info = customAdInfos[i];
				var rect = info.AdjustRect;
				adfurikunUtility.addCustomSizeAd(info.AppId, rect.x, rect.y, rect.width, rect.height, info.transition, info.visible);
			}
		}

		adfurikunMovieRewardUtility.setMovieRewardSrcObject(gameObject);
	}

	private void AdfurikunIntersAdClose(int index)
	{
		Utils.Log ("AdfurikunIntersAdClose: " + index);
	}

	private void AdfurikunIntersAdCustomClose(int index)
	{
		Utils.Log ("AdfurikunIntersAdCustomClose: " + index);
	}

	private void AdfurikunIntersAdNotDisplayed(int index)
	{
		Utils.Log ("AdfurikunIntersAdNotDisplayed: " + index);
	}

	private void MovieRewardCallback(ArrayList vars)
	{
		int code = (int)vars[0];
		string name = (string)vars[1];
		string currencyCode = (string)vars[2];

		AdfurikunMovieRewardUtility.ADF_MovieStatus myCode = (AdfurikunMovieRewardUtility.ADF_MovieStatus)code;
		
		Utils.Log ("MovieRewardCallback: {0}, {1}, {2}", myCode, name, currencyCode);
	}
}
