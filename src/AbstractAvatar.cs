using UnityEngine;

/// <summary>
/// Base for the hero's visual body; the playable character swaps faces, hides the skin and scatters
/// fragments through it.
/// </summary>
public abstract class AbstractAvatar: MonoBehaviour {

   public abstract Transform GetHeadTransform();


   /// <summary>
   /// если аватар клоунский, то он возвращает твердое тело головы, если аватар персонажа, то он же возвращает null
   /// </summary>
   public abstract Rigidbody GetHeadRigidBody();
   public abstract void SetDefaultAvatar();
   public abstract void SetActionAvatar();
   public abstract void HideAvatar();
   /// <summary>
   /// Detaches the break-apart fragments and flings them outward from the spin about the avatar's
   /// position.
   /// </summary>
   public abstract void UnhideAndThrowBodyParts(Vector3 _centerPosition,Vector3 _velocity,Vector3 _angularVelocity);
   public abstract void UnhideAndExplodeBodyParts(Vector3 _bombPosition, float power, float angularPower);
   public abstract void LinkToTransform(Transform _transform);

}
