using UnityEngine;

namespace Dradato.Unity
{

namespace EditorAttributes
{
public class VectorCopyPasteInspectorAttribute : PropertyAttribute
{
  /// <summary>
  /// Value used when there is nothing to paste; null when not given.
  /// </summary>
  public readonly string missingDefault;
  public readonly bool allowCopy;
  public readonly bool allowPaste;

  // Make sure to define a default at construction time
  public VectorCopyPasteInspectorAttribute(string missingDefault = null, bool copy = true, bool paste = true)
  {
    this.missingDefault = missingDefault;
    this.allowCopy = copy;
    this.allowPaste = paste;
  }
}
}
}

// EOF
