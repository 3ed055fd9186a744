/*
 * Base class that holds the title and message text used by the platform message popups.
 */
using UnityEngine;

	public class MNPopup : EventDispatcher
	{
		public string title;		
		public string message;
	}
