// Stand-in for the NCMB cloud backend SDK: users and data objects are kept in a file under
// Application.persistentDataPath instead of on a server (no network). Callbacks run at once,
// with null on success or an NCMBException saying what went wrong.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace NCMB
{
	/// <summary>Called when a request ends: null on success, the error otherwise.</summary>
	public delegate void NCMBCallback(NCMBException error);

	public class NCMBException : Exception
	{
		public NCMBException(string errorMessage) : base(errorMessage) { }

		public string ErrorMessage => Message;
	}

	/// <summary>A data object of a class, saved with an object id.</summary>
	public class NCMBObject
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public NCMBObject(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; }

		/// <summary>Null for an object never saved; set it to update a stored object.</summary>
		public string ObjectId { get; set; }

		public object this[string key]
		{
			set { fields[key] = value; }
		}

		/// <summary>A new object is stored under a fresh id; an object with an id updates the stored one.</summary>
		public void SaveAsync(NCMBCallback callback = null)
		{
			var store = LocalStore.Read();
			var objects = LocalStore.Child(LocalStore.Child(store, "classes"), ClassName);
			JsonObject stored;
			if (ObjectId == null)
			{
				ObjectId = LocalStore.NewId();
				stored = new JsonObject();
				objects[ObjectId] = stored;
			}
			else
			{
				stored = objects[ObjectId] as JsonObject;
				if (stored == null)
				{
					callback?.Invoke(new NCMBException("There is no " + ClassName + " object with id " + ObjectId + "."));
					return;
				}
			}
			foreach (var pair in fields) stored[pair.Key] = JsonSerializer.SerializeToNode(pair.Value);
			LocalStore.Write(store);
			callback?.Invoke(null);
		}
	}

	/// <summary>An account: sign-up, log-in and log-out against the local store.</summary>
	public class NCMBUser
	{
		public string UserName { get; set; }
		public string Password { get; set; }

		/// <summary>The logged-in user, or null.</summary>
		public static NCMBUser CurrentUser
		{
			get
			{
				var store = LocalStore.Read();
				var name = (string)store["currentUser"];
				var record = name == null ? null : LocalStore.Child(store, "users")[name] as JsonObject;
				if (record == null) return null;
				return new NCMBUser { UserName = name };
			}
		}

		/// <summary>Registers this user, who is then logged in; a taken name is an error.</summary>
		public void SignUpAsync(NCMBCallback callback = null)
		{
			if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
			{
				callback?.Invoke(new NCMBException("A user name and a password are needed to sign up."));
				return;
			}
			var store = LocalStore.Read();
			var users = LocalStore.Child(store, "users");
			if (users[UserName] != null)
			{
				callback?.Invoke(new NCMBException("The user name '" + UserName + "' is already taken."));
				return;
			}
			users[UserName] = new JsonObject { ["password"] = Password, ["objectId"] = LocalStore.NewId() };
			store["currentUser"] = UserName;
			LocalStore.Write(store);
			callback?.Invoke(null);
		}

		/// <summary>Logs in when the name exists and the password matches.</summary>
		public static void LogInAsync(string name, string password, NCMBCallback callback = null)
		{
			var store = LocalStore.Read();
			var record = name == null ? null : LocalStore.Child(store, "users")[name] as JsonObject;
			if (record == null || (string)record["password"] != password)
			{
				callback?.Invoke(new NCMBException("The user name or the password is wrong."));
				return;
			}
			store["currentUser"] = name;
			LocalStore.Write(store);
			callback?.Invoke(null);
		}

		public static void LogOutAsync(NCMBCallback callback = null)
		{
			var store = LocalStore.Read();
			store["currentUser"] = null;
			LocalStore.Write(store);
			callback?.Invoke(null);
		}
	}

	/// <summary>The file that stands in for the server: {"users": {...}, "currentUser": name, "classes": {...}}.</summary>
	static class LocalStore
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "ncmb.json");

		internal static JsonObject Read()
		{
			if (!File.Exists(FilePath)) return new JsonObject();
			return JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject();
		}

		internal static void Write(JsonObject store)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, store.ToJsonString());
		}

		/// <summary>The object under that key, created when missing.</summary>
		internal static JsonObject Child(JsonObject parent, string key)
		{
			if (parent[key] is JsonObject child) return child;
			child = new JsonObject();
			parent[key] = child;
			return child;
		}

		internal static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 16);
	}
}
