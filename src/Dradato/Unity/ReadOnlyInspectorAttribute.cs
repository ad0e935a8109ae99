// * * * * * * * * * * * * * * * * *
// * ReadOnlyInspectorAttribute.cs *
// * * * * * * * * * * * * * * * * *
using UnityEngine;

// https://forum.unity.com/threads/decorators-readonly.166345/
// https://answers.unity.com/questions/489942/how-to-make-a-readonly-property-in-inspector.html

namespace Dradato.Unity{
namespace EditorAttributes
{
/// <summary>
/// Carries two strings for an inspector drawer to read; it has no behaviour of its own.
/// </summary>
public class ReadOnlyInspectorAttribute : PropertyAttribute
{
  public readonly string propertyName;
  public readonly string enabledValue;

  /// <summary>
  /// Both arguments are optional and stay null when left out; the shapes in this code pass
  /// "updateBehaviour" and "Shape".
  /// </summary>
  public ReadOnlyInspectorAttribute(string propname = null, string enabledval = null)
  {
    propertyName = propname;
    enabledValue = enabledval;
  }
}
}
}

// EOF
