using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Quanenex
{
	/// <summary>
	/// One panel animation built by UserInterface.OpenPanel or ClosePanel. Actions are added
	/// through UICallbackExtension (by name) and run when StartFunction is called.
	/// </summary>
	public class UICallback
	{
		Image Background;
		CanvasGroup Container;
		float Duration;
		bool Opening;

		List<Action> StartActions = new List<Action>();
		List<Action> CompleteActions = new List<Action>();

		public UICallback(Image _background, CanvasGroup _container, float _duration, bool _opening)
		{
			Background = _background;
			Container = _container;
			Duration = _duration;
			Opening = _opening;
		}

		#region BINARY
		public void AddOnStartAction(Action _action)
		{
			StartActions.Add(_action);
		}

		public void AddOnCompleteAction(Action _action)
		{
			CompleteActions.Add(_action);
		}

		/// <summary>
		/// Opening: background on, start actions, fade in, complete actions. Closing: start
		/// actions, fade out, background off, complete actions.
		/// </summary>
		public void StartFunction()
		{
			if (Opening)
			{
				Background.gameObject.SetActive(true);
				Container.alpha = 0f;
				RunActions(StartActions);
				Container.DOFade(1f, Duration).OnComplete(() =>
				{
					RunActions(CompleteActions);
				});
			}
			else
			{
				RunActions(StartActions);
				Container.DOFade(0f, Duration).OnComplete(() =>
				{
					Background.gameObject.SetActive(false);
					RunActions(CompleteActions);
				});
			}
		}

		void RunActions(List<Action> _actions)
		{
			for (int i = 0; i < _actions.Count; i++)
			{
				_actions[i]();
			}
		}
		#endregion
	}
}
