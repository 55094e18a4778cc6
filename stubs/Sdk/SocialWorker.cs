// Stands in for the native share-sheet plugin: CreateChooser logs the message and the image path.
namespace SWorker
{
	public static class SocialWorker
	{
		public static void CreateChooser(string message, string imagePath, System.Action onResult)
		{
			UnityEngine.Debug.Log("Share: " + message + " | image: " + imagePath);
		}
	}
}
