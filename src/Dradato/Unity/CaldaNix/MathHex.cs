/*
 * An empty class with only a parameterless constructor and no other members.
 */
using UnityEngine;

namespace Dradato.Unity.CaldaNix
{
  public class MathHex
  {

    public MathHex()
    {
    }
  }
}
