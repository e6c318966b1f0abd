// Stand-in for the InControl plug-in, keyboard only: action sets of actions bound to keys of the
// engine's Input, default bindings, listening for a new binding, and saving the bindings to a string.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using UnityEngine;

namespace InControl
{
	/// <summary>
	/// This stub has far fewer keys than InControl's Key enum: letters, digits, a few editing keys,
	/// arrows, modifiers and F1 to F12. Each key maps to the engine's KeyCode by name, so Key1
	/// becomes Alpha1.
	/// </summary>
	public enum Key
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
		Escape, Return, Space, Backspace, Tab, Delete,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	}

	public abstract class BindingSource
	{
		public abstract string Name { get; }
		public abstract bool IsPressed { get; }
		internal abstract bool WasDown { get; }
		public abstract bool Equals(BindingSource other);
		public override bool Equals(object other) { return other is BindingSource b && Equals(b); }
		public override int GetHashCode() { return Name.GetHashCode(); }
		public static bool operator ==(BindingSource a, BindingSource b)
		{
			if (ReferenceEquals(a, b)) return true;
			if ((object)a == null || (object)b == null) return false;
			return a.Equals(b);
		}
		public static bool operator !=(BindingSource a, BindingSource b) { return !(a == b); }
	}

	public class KeyBindingSource : BindingSource
	{
		readonly Key[] keys;
		public KeyBindingSource(params Key[] keys) { this.keys = keys; }
		public Key[] Keys { get { return keys; } }

		internal static KeyCode ToKeyCode(Key key)
		{
			string n = key.ToString();
			if (n.Length == 4 && n.StartsWith("Key")) n = "Alpha" + n[3];
			return Enum.TryParse(n, out KeyCode code) ? code : KeyCode.None;
		}
		internal static Key FromKeyCode(KeyCode code)
		{
			string n = code.ToString();
			if (n.StartsWith("Alpha")) n = "Key" + n.Substring(5);
			return Enum.TryParse(n, out Key key) ? key : Key.None;
		}

		// "UpArrow" reads "Up Arrow", "Key1" reads "1".
		public override string Name
		{
			get
			{
				return string.Join(" + ", keys.Select(k =>
				{
					string n = k.ToString();
					if (n.Length == 4 && n.StartsWith("Key")) return n.Substring(3);
					var sb = new StringBuilder();
					foreach (char c in n) { if (sb.Length > 0 && char.IsUpper(c)) sb.Append(' '); sb.Append(c); }
					return sb.ToString();
				}));
			}
		}
		public override bool IsPressed { get { return keys.Length > 0 && keys.All(k => Input.GetKey(ToKeyCode(k))); } }
		internal override bool WasDown { get { return keys.Length > 0 && keys.All(k => (Input.GetKey(ToKeyCode(k)) && !Input.GetKeyDown(ToKeyCode(k))) || Input.GetKeyUp(ToKeyCode(k))); } }
		public override bool Equals(BindingSource other) { return other is KeyBindingSource k && k.keys.SequenceEqual(keys); }
	}

	public class BindingListenOptions
	{
		/// <summary>
		/// Nothing in this stub reads this field, since it hears only the keyboard; in InControl it
		/// lets listening also accept unrecognised controllers.
		/// </summary>
		public bool IncludeUnknownControllers;
		public uint MaxAllowedBindings;
		public bool UnsetDuplicateBindingsOnSet;
		public Func<PlayerAction, BindingSource, bool> OnBindingFound;
		public Action<PlayerAction, BindingSource> OnBindingAdded;
	}

	public class PlayerAction
	{
		readonly List<BindingSource> bindings = new List<BindingSource>();
		readonly List<BindingSource> defaultBindings = new List<BindingSource>();
		public string Name { get; private set; }
		public PlayerActionSet Owner { get; private set; }
		public ReadOnlyCollection<BindingSource> Bindings { get { return bindings.AsReadOnly(); } }
		public bool IsListeningForBinding { get { return Owner.listening == this; } }

		public PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
			owner.Add(this);
		}

		public void AddDefaultBinding(params Key[] keys)
		{
			var binding = new KeyBindingSource(keys);
			defaultBindings.Add(binding);
			if (!bindings.Contains(binding)) bindings.Add(binding);
		}
		public bool AddBinding(BindingSource binding)
		{
			if (bindings.Contains(binding)) return false;
			bindings.Add(binding);
			return true;
		}
		public bool RemoveBinding(BindingSource binding) { return bindings.Remove(binding); }
		public void ClearBindings() { bindings.Clear(); }
		public void ResetBindings() { bindings.Clear(); bindings.AddRange(defaultBindings); }

		public bool IsPressed { get { return bindings.Any(b => b.IsPressed); } }
		public bool WasPressed { get { return IsPressed && !bindings.Any(b => b.WasDown); } }
		public bool WasReleased { get { return !IsPressed && bindings.Any(b => b.WasDown); } }
		public float Value { get { return IsPressed ? 1f : 0f; } }

		public void ListenForBinding() { Owner.listening = this; Listener.Ensure(); }
		public void StopListeningForBinding() { if (Owner.listening == this) Owner.listening = null; }

		// The next key pressed becomes a binding unless OnBindingFound refuses it.
		internal void Heard(Key key)
		{
			var binding = new KeyBindingSource(key);
			var options = Owner.ListenOptions;
			if (options.OnBindingFound != null && !options.OnBindingFound(this, binding)) return;
			StopListeningForBinding();
			if (bindings.Contains(binding)) return;
			if (options.UnsetDuplicateBindingsOnSet)
				foreach (var other in Owner.Actions) other.RemoveBinding(binding);
			if (options.MaxAllowedBindings > 0)
				while (bindings.Count >= options.MaxAllowedBindings) bindings.RemoveAt(0);
			bindings.Add(binding);
			options.OnBindingAdded?.Invoke(this, binding);
		}
	}

	public abstract class PlayerActionSet
	{
		readonly List<PlayerAction> actions = new List<PlayerAction>();
		internal PlayerAction listening;
		internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();

		protected PlayerActionSet() { sets.Add(this); }
		public ReadOnlyCollection<PlayerAction> Actions { get { return actions.AsReadOnly(); } }
		public BindingListenOptions ListenOptions { get; set; } = new BindingListenOptions();
		internal void Add(PlayerAction action) { actions.Add(action); }
		protected PlayerAction CreatePlayerAction(string name) { return new PlayerAction(name, this); }

		public void Reset() { foreach (var a in actions) a.ResetBindings(); }

		/// <summary>One line an action: its name, then the keys of each binding.</summary>
		public string Save()
		{
			// InControl's Save gives base64-encoded binary data; this stub writes plain text
			// instead, such as "Jump=Z;Space" and a newline, and keeps only key bindings.
			var sb = new StringBuilder();
			foreach (var a in actions)
				sb.Append(a.Name).Append('=').Append(string.Join(";", a.Bindings.OfType<KeyBindingSource>().Select(b => string.Join("+", b.Keys)))).Append('\n');
			return sb.ToString();
		}

		public void Load(string data)
		{
			if (string.IsNullOrEmpty(data)) return;
			foreach (var line in data.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq < 0) continue;
				var action = actions.FirstOrDefault(a => a.Name == line.Substring(0, eq));
				if (action == null) continue;
				action.ClearBindings();
				foreach (var binding in line.Substring(eq + 1).Split(';', StringSplitOptions.RemoveEmptyEntries))
					action.AddBinding(new KeyBindingSource(binding.Split('+').Select(k => (Key)Enum.Parse(typeof(Key), k)).ToArray()));
			}
		}
	}

	/// <summary>Hears the keys pressed while an action listens, as InControl's manager object does.</summary>
	public class Listener : MonoBehaviour
	{
		static Listener instance;

		internal static void Ensure()
		{
			if (instance != null) return;
			// InControl is driven by an InControlManager placed in a scene. This stub creates its
			// single listener only when an action first listens, and since actions here read Input
			// directly, the listener does nothing but hear new bindings.
			var go = new GameObject("InControl");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Listener>();
		}

		void Update()
		{
			foreach (var set in PlayerActionSet.sets.ToArray())
			{
				if (set.listening == null) continue;
				foreach (var code in Input.keysHeld.ToArray())
				{
					if (!Input.GetKeyDown(code)) continue;
					var key = KeyBindingSource.FromKeyCode(code);
					if (key != Key.None && set.listening != null) set.listening.Heard(key);
				}
			}
		}
	}
}
