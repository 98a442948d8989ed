// The example that does the engine's part: registers the message boxes (Resources/System/...).
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	static class SystemPrefabs
	{
		public static void Register()
		{
			Message("SelectMessage", false, false, true);
			Message("ConfirmationMessage", false, false, false);
			Message("ConfirmationTitleMessage", true, false, false);
			Message("PresentMovieWatchMessage", false, true, true);
		}

		/// <summary>A message box: text, optional title and logo, yes/no or OK buttons.</summary>
		static void Message(string name, bool title, bool logo, bool yesNo) => Prefab("System/" + name, () =>
		{
			var go = Ui(name, null, typeof(Image));
			var msg = go.AddComponent<SelectMessage>(); // references it lacks stay null, as in the prefab
			Set(msg, "textMessage", Text("Message", go));
			if (title) Set(msg, "textTitle", Text("Title", go));
			if (logo) Set(msg, "imgLogo", Ui("Logo", go, typeof(Image)).GetComponent<Image>());
			Set(msg, "btnYes", Button(yesNo ? "BtnYes" : "BtnOk", go, null, null).GetComponent<Button>());
			if (yesNo) Set(msg, "btnNo", Button("BtnNo", go, null, null).GetComponent<Button>());
			return go;
		});
	}
}
