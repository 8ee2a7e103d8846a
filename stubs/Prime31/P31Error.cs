// Stand-in for Prime31's P31Error: the error the Facebook plugin hands to its failure events.
namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string message) { this.message = message; }
	}
}
