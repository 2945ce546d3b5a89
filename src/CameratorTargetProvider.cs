/*
 * Selects one entry of Targets by index and passes it to the Camerator on the same object,
 * re-applying whenever the public Id changes, in the editor too.
 */
using UnityEngine;

[RequireComponent (typeof (Camerator))]
[ExecuteInEditMode]
public class CameratorTargetProvider : MonoBehaviour {

   public CameratorTarget[] Targets;
   public int Id;

   private Camerator camerator;
   private int id = -1;

   void Start () {
      camerator = GetComponent<Camerator> ();
      UpdateId ();
   }

   void Update () {
      if (id != Id) {
         UpdateId ();
      }
   }

   public void SetId (int id, bool animateAnyway) {
      // The same id animates only when asked to anyway.
      if (id == this.id && !animateAnyway) {
         return;
      }
      Id = id;
      UpdateId ();
      camerator.Animate ();
   }

   private void UpdateId () {
      // Clamping writes back into Id too, so with three targets an Id of 5 becomes 2 and Update
      // stops seeing a mismatch.
      id = Id = Mathf.Clamp (Id, 0, Targets.Length - 1);
      camerator.SetCameratorTarget (Targets [id]);
   }

}
