namespace com.peltatec.inaport.IPExtension
{
	/// <summary>
	/// A plug-in expression function. The parser uses it when no built-in function has the name;
	/// the evaluator passes it its arguments, evaluated, in call order.
	/// </summary>
	public abstract class IPFunctionBase
	{
		/// <summary>
		/// The name used in expressions, without the "(".
		/// </summary>
		public abstract string Name { get; }

		public abstract object Evaluate(object[] args);
	}
}
