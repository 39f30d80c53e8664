using System;
using System.Collections;
using JALInterfaces;

namespace TestDrawFactory {
/// <summary>
/// Registry of serializable shape types; returns a new instance for each request.
/// </summary>
	internal class SerializableDrawableFactory { // hidden
		Hashtable hash = new Hashtable(); // type name -> Type
		
		// public methods
		#region public methods

		public bool Add(Type t) {
			// Accepts only non-null types implementing IDrawableShape and marked serializable; the
			// first type registered under a simple name wins, so a later type with the same Name
			// from another namespace is rejected.
			if(t != null && ! hash.Contains(t.Name)  && typeof(IDrawableShape).IsAssignableFrom(t) 
			    && (t.Attributes & System.Reflection.TypeAttributes.Serializable) != 0) { 
				hash.Add(t.Name, t); 
				return true;
			}
			return false;
		}
		
		public int Count() { return hash.Count;	}

		public ICollection Keys() { return hash.Keys;	}

		public ICollection Types() { return hash.Values;	}

		/// <summary>
		/// Returns null for a null or unknown key; otherwise a new instance on every call, so the
		/// type needs a public parameterless constructor or CreateInstance throws.
		/// </summary>
		public IDrawableShape GetInstance(string key)	{
			// ziskani typu shape
			if(key == null || !hash.Contains(key)) return null;
			Type rettype = (Type)hash[key];
			// vytvoreni instance pomoci vychoziho konstruktoru
			return (IDrawableShape)Activator.CreateInstance(rettype);
		}
		
		/// <summary>
		/// A null key gives false instead of the exception Hashtable throws.
		/// </summary>
		public bool Contains(string key) {
			if(key != null)  return hash.Contains(key);
			return false;
		}
		#endregion
	}
}
