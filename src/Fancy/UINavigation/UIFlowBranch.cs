/*
 * Runs a sub-flow: StartBranchNavigation activates the object and raises onBranchStart. Each frame
 * while active, Update checks relativeViews, and once none is active it raises onBranchFinish and
 * deactivates itself, which stops further Update calls.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Fancy.UINavigation
{
	/// <summary>
	/// 为UI流程提供分支功能	
	/// 原理：如果想要前往一个分支，请保证这个分支是隐藏的，当切换到它的时候，会先出发onBranchStart，
	/// 当它检测到所有的relativeViews都消失了的时候，会触发onBranchFinish，然后自己消失。
	/// </summary>
	public class UIFlowBranch : MonoBehaviour
	{
		public UnityEvent onBranchStart;
		public UnityEvent onBranchFinish;
		public GameObject[] relativeViews;

		public void StartBranchNavigation()
		{
			gameObject.SetActive(true);
			onBranchStart.Invoke();
		}

		public void FinishBranchNavigation()
		{
			onBranchFinish.Invoke();
			gameObject.SetActive(false);
		}

		private void Update()
		{
			// An empty relativeViews array finishes the branch on the first Update.
			for (int i = 0; i < relativeViews.Length; i++)
			{
				if (relativeViews[i].activeSelf)
				{
					return;
				}
			}
			FinishBranchNavigation();
		}
	}
}
