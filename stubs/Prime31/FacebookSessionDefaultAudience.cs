// Stand-in for Prime31's FacebookSessionDefaultAudience: the audience asked for with publish permissions.
namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		EVERYONE
	}
}
