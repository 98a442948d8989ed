/*
 * When the system language is not Japanese, sets the Text on this object to the English text from
 * the Inspector. It also sets the English font size if one is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGuiLocalizer : MonoBehaviour
{
	[Multiline]		// ※Multilineは複数行テキストになります
	// テキストには変数の説明と日本語設定しておいてください。
	public string
		englishText;	// 英語のテキスト

	// 文字サイズを変えたい場合はInspectorで設定
	public int					// intはint型の変数宣言です。
		englishFontSize;

	void Start()
	{
		Text t = GetComponent<Text>();

		// 言語設定が日本語以外なら
		if (Application.systemLanguage != SystemLanguage.Japanese)
		{
			// テキストを英語にする
			t.text = englishText;

			// 英語フォントサイズが設定されていれば、
			// フォントを英語サイズにする
			if (englishFontSize != 0)
			{
				t.fontSize = englishFontSize;
			}
		}
	}
}
