/*
 * A mutable pair of bounds of any type. Nothing checks that From comes before To.
 */
using System;

namespace EvroTro.Views
{
	public struct Range<T>
	{
		public Range(T from, T to)
		{
			From = from;
			To = to;
		}
		public T From { get; set; }
		public T To { get; set; }
	}
}
