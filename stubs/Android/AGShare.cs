// Stand-in for Android Goodies (DeadMosquito.AndroidGoodies), not the real library: the device's
// share sheet, which is not here; each share is recorded.
using System.Collections.Generic;
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
	public static class AGShare
	{
		public class Shared { public string Subject, Text; public Texture2D Image; }
		public static readonly List<Shared> shared = new List<Shared>();
		static AGShare() { Engine.OnReset += shared.Clear; }
		public static void ShareText(string subject, string body, bool withChooser = true, string chooserTitle = "Share via...") { shared.Add(new Shared { Subject = subject, Text = body }); }
		public static void ShareTextWithImage(string subject, string body, Texture2D image, bool withChooser = true, string chooserTitle = "Share via...") { shared.Add(new Shared { Subject = subject, Text = body, Image = image }); }
	}
}
