// Stand-in for GoKit's AbstractGoTween: a tween that runs until it completes or is destroyed.
public abstract class AbstractGoTween
{
	bool destroyed;

	public bool isValid() { return !destroyed; }
	public void destroy() { destroyed = true; }

	internal abstract void update(float deltaTime);
}
