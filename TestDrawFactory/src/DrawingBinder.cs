using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;

namespace TestDrawFactory {
	/// <summary>
	/// Lets a drawing file name only the types a drawing is made of: the version, the list, the
	/// factory's shapes and their Point and Color. Any other type stops the read.
	/// </summary>
	internal class DrawingBinder : SerializationBinder {
		ArrayList types = new ArrayList();

		public DrawingBinder(Type versionType, SerializableDrawableFactory factory) {
			types.Add(versionType);
			types.Add(typeof(ArrayList));
			types.Add(typeof(Point));
			types.Add(typeof(Color));
			types.AddRange(factory.Types());
		}

		public override Type BindToType(string assemblyName, string typeName) {
			string name = new AssemblyName(assemblyName).Name;
			foreach(Type t in types) if(t.FullName == typeName && t.Assembly.GetName().Name == name) return t;
			throw new SerializationException("Not part of a drawing: " + typeName);
		}
	}
}
