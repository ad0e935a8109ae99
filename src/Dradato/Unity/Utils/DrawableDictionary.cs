/*
 * Makes a dictionary that Unity can serialize. At runtime the entries live in a plain Dictionary;
 * the serialization callbacks copy them into parallel _keys and _values arrays before saving and
 * rebuild the dictionary from those arrays after loading. DrawableDictionary is an empty, common
 * non-generic base for every generic instance. _dict is created lazily: members that only read
 * treat a null dictionary as empty, while members that write, or that expose Keys and Values,
 * create it first.
 */
using System;
using System.Collections.Generic;

namespace Dradato.Unity.Utils {
	/// <summary>
	/// This is an ABC class to mark a dictionary as serializable, but it serializes only if combined with SerializableDictionaryBase
	/// 
	/// Source: http://answers.unity3d.com/questions/460727/how-to-serialize-dictionaries-in-unity.html
	/// </summary>
	public abstract class DrawableDictionary {
	}

	/// <summary>
	/// For generic Serialization with Inspector
	/// </summary>
	/// <typeparam name="TKey">Key type</typeparam>
	/// <typeparam name="TValue">Value type</typeparam>
	[Serializable]
	public class SerializableDictionaryBase<TKey, TValue>
	: DrawableDictionary, IDictionary<TKey, TValue>, UnityEngine.ISerializationCallbackReceiver, System.Collections.IEnumerable {
		/// <summary>
		/// Not serialized itself; only the two arrays persist. _dict stays null until something
		/// writes to it, or until OnAfterDeserialize runs with both arrays present.
		/// </summary>
		[NonSerialized]
		private Dictionary<TKey, TValue> _dict;
		
		[UnityEngine.SerializeField]
		private TKey[] _keys;

		[UnityEngine.SerializeField]
		private TValue[] _values;

		public int Count {
			get {
				return (_dict != null) ? _dict.Count : 0;
			}
		}

		public void Add(TKey key, TValue value) {
			if (_dict == null) {
				_dict = new Dictionary<TKey, TValue>();
			}
			_dict.Add(key, value);
		}
		
		public bool ContainsKey(TKey key) {
			if (_dict == null) {
				return false;
			}
			return _dict.ContainsKey(key);
		}

		public ICollection<TKey> Keys {
			get {
				if (_dict == null) {
					_dict = new Dictionary<TKey, TValue>();
				}
				return _dict.Keys;
			}
		}

		public bool Remove(TKey key) {
			if (_dict == null) {
				return false;
			}
			return _dict.Remove(key);
		}
		
		public bool TryGetValue(TKey key, out TValue value) {
			if (_dict == null) {
				value = default(TValue);
				return false;
			}
			return _dict.TryGetValue(key, out value);
		}

		public ICollection<TValue> Values {
			get {
				if (_dict == null) {
					_dict = new Dictionary<TKey, TValue>();
				}
				return _dict.Values;
			}
		}
		
		/// <summary>
		/// Unlike TryGetValue, the getter throws KeyNotFoundException for a missing key, and also
		/// before any entry exists.
		/// </summary>
		public TValue this[TKey key] {
			get {
				if (_dict == null) {
					throw new KeyNotFoundException();
				}
				return _dict[key];
			}
			set {
				if (_dict == null) {
					_dict = new Dictionary<TKey, TValue>();
				}
				_dict[key] = value;
			}
		}
		
		public void Clear() {
			if (_dict != null) {
				_dict.Clear();
			}
		}

		void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) {
			if (_dict == null) {
				_dict = new Dictionary<TKey, TValue>();
			}
			((ICollection<KeyValuePair<TKey, TValue>>) _dict).Add(item);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) {
			if (_dict == null) {
				return false;
			}
			return ((ICollection<KeyValuePair<TKey, TValue>>) _dict).Contains(item);
		}
		
		void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
			if (_dict == null) {
				return;
			}
			((ICollection<KeyValuePair<TKey, TValue>>) _dict).CopyTo(array, arrayIndex);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) {
			if (_dict == null) {
				return false;
			}
			return ((ICollection<KeyValuePair<TKey, TValue>>) _dict).Remove(item);
		}

		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly {
			get {
				return false;
			}
		}

		/// <summary>
		/// Returns the concrete struct enumerator, so foreach over this type avoids boxing; when
		/// _dict is null it enumerates a new empty Dictionary.
		/// </summary>
		public Dictionary<TKey, TValue>.Enumerator GetEnumerator() {
			if (_dict == null) {
				return new Dictionary<TKey, TValue>().GetEnumerator();
			}
			return _dict.GetEnumerator();
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			if (_dict == null) {
				return System.Linq.Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator();
			}
			return _dict.GetEnumerator();
		}
		
		IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() {
			if (_dict == null) {
				return System.Linq.Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator();
			}
			return (IEnumerator<KeyValuePair<TKey, TValue>>) _dict.GetEnumerator();
		}

		void UnityEngine.ISerializationCallbackReceiver.OnAfterDeserialize() {
			// If either array is null, _dict is left as it was.
			if (_keys != null && _values != null) {
				if (_dict == null) {
					_dict = new Dictionary<TKey, TValue>(_keys.Length);
				}
				else {
					_dict.Clear();
				}
				
				// The keys drive the loop: extra values are ignored and missing ones become
				// default(TValue). For example, keys [a, b, c] with values [1, 2] give a=1, b=2,
				// c=default. Because the indexer assigns, a duplicate key keeps its last value
				// instead of throwing.
				for (int i = 0; i < _keys.Length; ++i) {
					if (i < _values.Length) {
						_dict[_keys[i]] = _values[i];
					}
					else {
						_dict[_keys[i]] = default(TValue);
					}
				}
			}
			
			// The arrays are cleared after loading, leaving _dict as the only copy until
			// OnBeforeSerialize rebuilds them.
			_keys = null;
			_values = null;
		}
		
		void UnityEngine.ISerializationCallbackReceiver.OnBeforeSerialize() {
			// A null or empty dictionary is saved as null arrays, which OnAfterDeserialize treats
			// as nothing to load.
			if (_dict == null || _dict.Count == 0) {
				_keys = null;
				_values = null;
			}
			else {
				int n = _dict.Count;
				_keys = new TKey[n];
				_values = new TValue[n];
				
				// Both arrays are filled in one pass over the dictionary, so index i always pairs
				// a key with its own value.
				int i = 0;
				foreach (KeyValuePair<TKey, TValue> kvp in _dict) {
					_keys[i] = kvp.Key;
					_values[i] = kvp.Value;
					
					++i;
				}
			}
		}
	}
}
