// The example that does the engine's part: loads the game's data tables (src/Data/*.json) into the
// ScriptableObject assets that GlobalDB reads, as the inspector would have set them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;

namespace Host
{
	static class Data
	{
		/// <summary>
		/// Set by the first Rows call, so later calls skip registering the importers again.
		/// </summary>
		static bool importersRegistered;

		/// <summary>
		/// The tables are read from a Data folder under the running program's base directory.
		/// </summary>
		static string Dir => Path.Combine(AppContext.BaseDirectory, "Data");

		/// <summary>
		/// Reads one JSON array file and maps each element onto a T through LitJson's reflection
		/// mapping. A missing file makes File.ReadAllText throw.
		/// </summary>
		static T[] Rows<T>(string file)
		{
			if (!importersRegistered)
			{
				importersRegistered = true;
				// LitJson reads JSON reals as double and whole numbers as int, so both need a
				// converter before they can go into float fields. For example, 2.5 becomes 2.5f
				// and 3 becomes 3f.
				JsonMapper.RegisterImporter<double, float>(d => (float)d);
				JsonMapper.RegisterImporter<int, float>(i => i);
				// EnumImporter is private and generic, so it is found by reflection and closed
				// over every enum type in GlobalDB's assembly. Enum fields can then be written in
				// the JSON as member names.
				var register = typeof(Data).GetMethod(nameof(EnumImporter), BindingFlags.Static | BindingFlags.NonPublic);
				foreach (var e in typeof(GlobalDB).Assembly.GetTypes().Where(t => t.IsEnum))
					register.MakeGenericMethod(e).Invoke(null, null);
			}
			return JsonMapper.ToObject<T[]>(File.ReadAllText(Path.Combine(Dir, file)));
		}

		/// <summary>
		/// Enum.Parse throws on a name that is not a member, and that aborts the whole table load.
		/// </summary>
		static void EnumImporter<E>() where E : struct => JsonMapper.RegisterImporter<string, E>(s => (E)Enum.Parse(typeof(E), s));

		/// <summary>
		/// Names the asset after its type and lets the caller fill in its rows before the asset is
		/// handed on.
		/// </summary>
		static T Asset<T>(Action<T> fill) where T : ScriptableObject
		{
			var asset = ScriptableObject.CreateInstance<T>();
			asset.name = typeof(T).Name;
			fill(asset);
			return asset;
		}

		/// <summary>Sets GlobalDB's asset fields from the tables.</summary>
		public static void Fill(GlobalDB db)
		{
			// Each asset is passed to Build.Set together with the GlobalDB field name it belongs
			// to.
			Build.Set(db, "pochadb", Asset<Pochadb>(a => a.dataArray = Rows<PochadbData>("pochadb.json")));
			Build.Set(db, "levelData", Asset<LevelList>(a => a.dataArray = Rows<LevelListData>("levellist.json")));
			Build.Set(db, "bonusdb", Asset<Bonusdb>(a => a.dataArray = Rows<BonusdbData>("bonusdb.json")));
			// Builds four separate assets from presentboxitem1.json to presentboxitem4.json, so
			// index 0 of the array holds file 1.
			Build.Set(db, "presentboxitemdb", Enumerable.Range(1, 4).Select(i => Asset<PresentBoxItem>(a => a.dataArray = Rows<PresentBoxItemData>("presentboxitem" + i + ".json"))).ToArray());
			Build.Set(db, "ptpboxitemdb", Enumerable.Range(1, 4).Select(i => Asset<PresentBoxItem>(a => a.dataArray = Rows<PresentBoxItemData>("ptpboxitem" + i + ".json"))).ToArray());
			Build.Set(db, "rarepocharatedb", Asset<RarePochaRate>(a => a.dataArray = Rows<RarePochaRateData>("rarepocharate.json")));
			Build.Set(db, "pirtyTimeTabledb", Asset<PirtyTimeTable>(a => a.dataArray = Rows<PirtyTimeTableData>("pirtytimetable.json")));
			Build.Set(db, "pirtytimeboxratedb", Asset<PirtyTimeBoxRate>(a => a.dataArray = Rows<PirtyTimeBoxRateData>("pirtytimeboxrate.json")));
			Build.Set(db, "targetShootingPresentdb", Asset<TargetShootingPresentRate>(a => a.dataArray = Rows<TargetShootingPresentRateData>("targetshootingpresentrate.json")));
		}

		/// <summary>The Japanese and English texts of the game's localized keys.</summary>
		public static void Localize()
		{
			// Expects an object of keys, each holding an object that maps language names to
			// strings. A language name that is not an AvailableLanguage member makes Enum.Parse
			// throw.
			var table = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Dir, "localization.json")));
			foreach (var key in table.Keys)
				foreach (var lang in table[key].Keys)
					AutoLocalization.LocalizationData.Entity.SetText(key, (AutoLocalization.AvailableLanguage)Enum.Parse(typeof(AutoLocalization.AvailableLanguage), lang), (string)table[key][lang]);
		}
	}
}
