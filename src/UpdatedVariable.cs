/// <summary>
/// Mutable value pair of two public strings, a name and its value.
/// </summary>
public struct UpdatedVariable
{
	public string m_name;
	public string m_value;
}
