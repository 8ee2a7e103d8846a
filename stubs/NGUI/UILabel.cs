// Stand-in for NGUI's UILabel: stores its text (with NGUI markup as given) and font size.
public class UILabel : UIWidget
{
	string mText = "";
	public int fontSize = 16;

	public virtual string text { get { return mText; } set { mText = value ?? ""; } }
}
