/*
 * Holds a generic number-value pair that prints as "Number,Value;".
 */
namespace CustomSeries
{
	internal class Item<T, K>
	{
		public T Number { get; set; }
		public K Value { get; set; }

		public override string ToString()
		{
			// A null Number or Value prints as empty text, so 3 and null give "3,;".
			return string.Format("{0},{1};", Number, Value);
		}
	}
}
