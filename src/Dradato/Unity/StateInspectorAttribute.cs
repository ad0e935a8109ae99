// * * * * * * * * * * * * * * * * * * * *
// * StateInspectorAttribute.cs           *
// * * * * * * * * * * * * * * * * * * * *
using UnityEngine;

// See also:
// https://forum.unity.com/threads/read-only-label_3d-text-with-variable-content.403427/

namespace Dradato.Unity {
namespace EditorAttributes
{
  /// <summary>
  /// A marker attribute with no fields, so anything reacting to it can go only by its presence on a
  /// field.
  /// </summary>
  public class StateInspectorAttribute : PropertyAttribute
  {
    public StateInspectorAttribute()
    {
    }
  }
}
}

// EOF
