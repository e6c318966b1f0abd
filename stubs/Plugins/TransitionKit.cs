// Stand-in for the Prime31 TransitionKit plug-in: a transition waits out its duration in real time,
// then loads its scene. Nothing is drawn.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prime31.TransitionKit
{
	public interface TransitionKitDelegate
	{
		IEnumerator onScreenObscured(TransitionKit transitionKit);
	}

	public class TransitionKit : MonoBehaviour
	{
		static TransitionKit kit;

		/// <summary>Made on first use and kept across scene loads.</summary>
		public static TransitionKit instance
		{
			get
			{
				if (kit == null)
				{
					var go = new GameObject("TransitionKit");
					DontDestroyOnLoad(go);
					kit = go.AddComponent<TransitionKit>();
				}
				return kit;
			}
		}

		public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
		{
			StartCoroutine(transitionKitDelegate.onScreenObscured(this));
		}
	}

	public class PixelateTransition : TransitionKitDelegate
	{
		public int nextScene = -1;
		public string nextSceneName;
		public float duration = 0.5f;

		public IEnumerator onScreenObscured(TransitionKit transitionKit)
		{
			float end = Time.realtimeSinceStartup + duration;
			while (Time.realtimeSinceStartup < end)
				yield return null;
			if (nextScene >= 0)
				SceneManager.LoadScene(nextScene);
			else
				SceneManager.LoadScene(nextSceneName);
		}
	}
}
