using UnityEngine;

namespace CalveNor.TalviDex.Solitaire
{
  ///<summary>The place of a transform, taken when the transformation is made (see Card.Update).</summary>
  public class Transformation
  {
    public Vector3 position;

    public Transformation(Transform transform)
    {
      position = transform.position;
    }
  }
}
