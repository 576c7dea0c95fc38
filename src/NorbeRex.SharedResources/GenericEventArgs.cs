/*
 * Event argument types carrying one or two read-only values fixed at construction.
 */
using System;

namespace NorbeRex.SharedResources
{
	public class GenericEventArgs<T> : EventArgs
	{
		private readonly T _value;

		public T Value
		{
			get { return _value; }
		}

		public GenericEventArgs(T value)
		{
			this._value = value;
		}
	}

	/// <summary>
	/// Extends the one-value form, so handlers expecting GenericEventArgs&lt;T&gt; also accept it.
	/// </summary>
	public class GenericEventArgs<T, V> : GenericEventArgs<T>
	{
		private readonly V _value2;

		public V Value2
		{
			get { return _value2; }
		}

		public GenericEventArgs(T value, V value2)
			: base(value)
		{
			this._value2 = value2;
		}
	}
}
