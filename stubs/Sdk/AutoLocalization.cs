// Stand-in for the AutoLocalization package: the current language, a table of texts per key and
// language that the host fills, and TextLocalizer components that show the text of their key.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace AutoLocalization
{
	public enum AvailableLanguage { Japanese, English }

	/// <summary>A ScriptableObject with one shared instance, created on first use.</summary>
	public abstract class SingletonScriptableObject<T> : ScriptableObject where T : SingletonScriptableObject<T>
	{
		public static T Entity
		{
			get
			{
				var entity = SingletonEntities.Find(typeof(T)) as T;
				if (entity == null)
				{
					entity = CreateInstance<T>();
					entity.name = typeof(T).Name;
					SingletonEntities.Add(typeof(T), entity);
				}
				return entity;
			}
		}
	}

	/// <summary>The shared instances, kept outside the generic class so that one field holds them all.</summary>
	static class SingletonEntities
	{
		static Dictionary<Type, ScriptableObject> entities;

		internal static ScriptableObject Find(Type type)
		{
			if (entities == null) return null;
			entities.TryGetValue(type, out ScriptableObject entity);
			return entity;
		}

		internal static void Add(Type type, ScriptableObject entity)
		{
			if (entities == null) entities = new Dictionary<Type, ScriptableObject>();
			entities[type] = entity;
		}
	}

	/// <summary>The current language and the localized texts.</summary>
	public class LocalizationData : SingletonScriptableObject<LocalizationData>
	{
		readonly Dictionary<(AvailableLanguage, string), string> texts = new Dictionary<(AvailableLanguage, string), string>();

		public LocalizationData()
		{
			CurrentLanguage = Application.systemLanguage == SystemLanguage.Japanese ? AvailableLanguage.Japanese : AvailableLanguage.English;
		}

		/// <summary>Starts as Japanese on a Japanese system, English otherwise.</summary>
		public AvailableLanguage CurrentLanguage { get; private set; }

		/// <summary>Sets the language and refreshes every active TextLocalizer.</summary>
		public void ChangeLanguage(AvailableLanguage language)
		{
			CurrentLanguage = language;
			foreach (var go in Engine.AllSceneObjects())
				foreach (var localizer in go.GetComponents<TextLocalizer>())
					if (localizer.isActiveAndEnabled) localizer.Refresh();
		}

		/// <summary>The text of the key (looked up by its name) in the current language; the key's
		/// name when the table has none.</summary>
		public string GetLocalizedText(Enum key)
		{
			string name = key.ToString();
			return texts.TryGetValue((CurrentLanguage, name), out string text) ? text : name;
		}

		/// <summary>Fills the table: the text of a key in one language.</summary>
		public void SetText(string key, AvailableLanguage language, string text)
		{
			texts[(language, key)] = text;
		}
	}

	/// <summary>Writes the localized text of its key into the Text on the same object.</summary>
	public class TextLocalizer : MonoBehaviour
	{
		[SerializeField] Enum key;

		public Enum Key
		{
			set
			{
				key = value;
				Refresh();
			}
		}

		void OnEnable()
		{
			Refresh();
		}

		internal void Refresh()
		{
			if (key == null) return;
			var text = GetComponent<Text>();
			if (text != null) text.text = LocalizationData.Entity.GetLocalizedText(key);
		}
	}
}
