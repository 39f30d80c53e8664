using System;
using System.Collections;
using System.Reflection;
using JALInterfaces;

namespace TestDrawFactory
{
	/// <summary>
	/// Summary description for TypeBasedDrawableFactory.
	/// </summary>
	internal class TypeBasedDrawableFactory
	{
		/// <summary>
		/// Registers a type under its short Name, so two types with the same name in different
		/// namespaces collide and the second is refused. Type.IsAssignableFrom also accepts
		/// interfaces and abstract classes that are never instantiable.
		/// </summary>
		public bool Add(Type t)
		{
			//if given type is non-null and is not already present and implements IDrawableShape
			if (t != null && !(hash.Contains(t.Name)) && (typeof(JALInterfaces.IDrawableShape).IsAssignableFrom(t)))
			{
				//add this typed to the hash table
				hash.Add(t.Name, t);
				return true;
			}
			else
				//a null type or a type that is already present or do not implements IDrawableShape
				return false;
		}

		public int Count()
		{
			return hash.Count; 
		}

		public ICollection Keys()
		{
			return hash.Keys;
		}

		/// <summary>
		/// Activator.CreateInstance needs a public parameterless constructor and throws otherwise;
		/// every call returns a new instance.
		/// </summary>
		public IDrawableShape GetInstance(string key)
		{
			//if given key is null or no type with this key is present
			if (key == null || !(hash.Contains(key)))
				return null;

			//retrive the type added earlier with the given key
			Type t = (Type)hash[key];

			//create an instance of this type
			return (IDrawableShape)Activator.CreateInstance(t);
		}

		/// <summary>
		/// Name matching is case-sensitive.
		/// </summary>
		public bool Contains(string key)
		{
			//if given key is non-null and it is present in the hash
			if (key != null)
				return hash.Contains(key);
			else
				//a null key
				return false;

		}

		//private hash to store the types of Drawable object
		private Hashtable hash = new Hashtable();
	}
}
