namespace Devart.SytaTor.UI
{
  /// <summary>
  /// A grid value shown as an image of the shell's list followed by a text.
  /// </summary>
  public class ImagedValue
  {
    public ImagedValue(int imageIndex, string value)
    {
      ImageIndex = imageIndex;
      Value = value;
    }

    public int ImageIndex { get; private set; }
    public string Value { get; private set; }

    public override string ToString()
    {
      return Value;
    }
  }
}
