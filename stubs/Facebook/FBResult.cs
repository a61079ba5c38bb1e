// Stand-in for the Facebook SDK's call result: the answer's text.
public class FBResult
{
	public FBResult(string text) { Text = text; }

	public string Text { get; private set; }
}
