// Stand-in for UnityScript.Lang, the runtime library of the engine's UnityScript language: the dynamic
// Array, on Boo.Lang's List.
namespace UnityScript.Lang
{
	public class Array : Boo.Lang.List<object>
	{
		public Array() { }
		public Array(System.Collections.IEnumerable items) : base(items) { }

		// Setting a place past the end grows the array; the places between hold null.
		public new object this[int index]
		{
			get { return base[index]; }
			set
			{
				while (Count <= index) Add(null);
				base[index] = value;
			}
		}

		public int length { get { return Count; } }

		public static implicit operator Array(System.Array items) { return new Array(items); }
	}
}
