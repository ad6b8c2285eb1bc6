using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Quanenex
{
	/// <summary>
	/// One panel animation built by UserInterface.OpenPanel or ClosePanel. Actions are added
	/// through UICallbackExtension (by name) and run when StartFunction is called: start actions
	/// first, middle actions halfway through the fade, complete actions at its end.
	/// </summary>
	public class UICallback
	{
		Image Background;
		CanvasGroup Container;
		float Duration;
		bool Opening;

		List<Action> StartActions = new List<Action>();
		List<Action> MiddleActions = new List<Action>();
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

		public void AddOnMiddleAction(Action _action)
		{
			MiddleActions.Add(_action);
		}

		public void AddOnCompleteAction(Action _action)
		{
			CompleteActions.Add(_action);
		}

		/// <summary>
		/// Opening: background on, start actions, fade in (middle actions halfway), complete
		/// actions. Closing: start actions, fade out (middle actions halfway), background off,
		/// complete actions.
		/// </summary>
		public void StartFunction()
		{
			if (Opening)
			{
				Background.gameObject.SetActive(true);
				Container.alpha = 0f;
				RunActions(StartActions);
				Fade(1f, () =>
				{
					RunActions(CompleteActions);
				});
			}
			else
			{
				RunActions(StartActions);
				Fade(0f, () =>
				{
					Background.gameObject.SetActive(false);
					RunActions(CompleteActions);
				});
			}
		}

		void Fade(float _alpha, TweenCallback _complete)
		{
			Container.DOFade((Container.alpha + _alpha) / 2f, Duration / 2f).OnComplete(() =>
			{
				RunActions(MiddleActions);
				Container.DOFade(_alpha, Duration / 2f).OnComplete(_complete);
			});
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
