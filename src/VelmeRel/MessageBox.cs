using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelmeRel
{
	/// <summary>
	/// Implements a popup to that can be used to send simple messages to the player
	/// Can be changed to answer Question, Ok or Cancel messages
	/// </summary>
	public class MessageBox : WindowBase
	{
		public UnityEngine.UI.Text messageText;
		public GameObject questionLayout;
		public GameObject messageLayout;

		Action yesMethod;
		Action noMethod;

		List<MessageStruct> queue = new List<MessageStruct>();

		/// <summary>
		/// Shows a simple message with OK button. If already active, it will add it to the queue, so that it can be shown later
		/// </summary>
		/// <param name="message">message to be shown</param>
		/// <param name="done">if not null, is executed when OK is clicked</param>
		public void Show(string message , Action done = null)
		{
			if (myGameObject.activeSelf)
			{
				MessageStruct ms = new MessageStruct();
				ms.messageText = message;
				ms.yesMethod = done;
				ms.type = 2;
				queue.Add(ms);
				return;
			}
			messageText.text = message;
			yesMethod = noMethod = done;
			questionLayout.SetActive(false);
			messageLayout.SetActive(true);
			Activate();
		}

		/// <summary>
		/// Shows a question message with YES and NO buttons.. If already active, it will add it to the queue, so that it can be shown later
		/// </summary>
		/// <param name="message">question to be shown</param>
		/// <param name="yes">if not null , is executed, if YES is chosen</param>
		/// <param name="no">if not null , is executed, if NO is chosen</param>
		public void Ask(string message , Action yes = null , Action no = null)
		{

			if (myGameObject.activeSelf)
			{
				MessageStruct ms = new MessageStruct();
				ms.messageText = message;
				ms.yesMethod = yes;
				ms.noMethod = no;
				ms.type = 1;
				queue.Add(ms);
				return;
			}
			messageText.text = message;
			yesMethod = yes;
			noMethod = no;
			questionLayout.SetActive(true);
			messageLayout.SetActive(false);
			Activate();
		}

		public void YesButton_Click()
		{
			if (yesMethod != null)
				yesMethod();
			Deactivate();
		}

		/// <summary>
		/// Invokes the NO method , if different from null
		/// </summary>
		public void NoButton_Click()
		{
			if (noMethod != null)
				noMethod();
			Deactivate();
		}

		public void OKButton_Click()
		{
			if (yesMethod != null)
				yesMethod();
			Deactivate();
		}

		public override void CloseButton_Click()
		{
			if (noMethod != null)
				noMethod();
			base.CloseButton_Click();
		}

		/// <summary>
		/// Looks for more messages to show
		/// </summary>
		protected override void Deactivated()
		{
			base.Deactivated();
			if(queue.Count > 0)
			{
				if (queue[0].type == 1)
					Ask(queue[0].messageText, queue[0].yesMethod, queue[0].noMethod);
				else if (queue[0].type == 2)
					Show(queue[0].messageText, queue[0].yesMethod);
				queue.RemoveAt(0);
			}
		}
	}

	public class MessageStruct
	{
		public string messageText;
		public int type;
		public Action yesMethod;
		public Action noMethod;
	}
}
