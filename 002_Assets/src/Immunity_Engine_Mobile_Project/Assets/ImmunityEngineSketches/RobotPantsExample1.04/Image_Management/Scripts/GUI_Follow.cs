using System;
using UnityEngine;

/// <summary>
/// Health steam attach location finder.
/// This script attaches a GUI with this script to a specific location
/// of visible avatar parts (specifically health steam)
/// </summary>
	[Serializable]
	[RequireComponent(typeof (GUITexture))]
	public class GUI_Follow : MonoBehaviour
	{
		private GUITexture gui;
		private bool isSetup;
		public GUITexture follow;
		public bool centerFollow;
		private float xOffset;
		private float yOffset;
		public GUI_Follow()
		{
			centerFollow = true;
		}
		public virtual void  Setup ()
		{
			gui = (GUITexture)this.GetComponent (typeof(GUITexture));
		}
		public virtual void  Update ()
		{
			// Setup is deferred to the first Update, so gui is fetched once. follow must be
			// assigned before that frame.
			if (!isSetup) {
				isSetup = true;
				Setup ();
			}
			if (centerFollow) {
				Rect newInset = gui.pixelInset;
				// This centers the texture on follow. For example, follow at x 100 and width 200
				// with an own width of 50 gives x = 100 + 100 - 25 = 175.
				newInset.x = follow.pixelInset.x + follow.pixelInset.width / 2 - gui.pixelInset.width / 2;
				gui.pixelInset = newInset;
				newInset = gui.pixelInset;
				newInset.y = follow.pixelInset.y + follow.pixelInset.height / 2 - gui.pixelInset.height / 2;
				gui.pixelInset = newInset;
			}
		}
		public virtual void  Main ()
		{
		}
	}
