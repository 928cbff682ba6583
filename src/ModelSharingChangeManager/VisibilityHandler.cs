/*
 * Applies temporary display states to the changed objects. It first sets a baseline for all
 * objects, then a transparent state for each group the caller asks for, and it always returns
 * true.
 */
using System.Collections;

using Tekla.Structures.Model;
using Tekla.Structures.ModelInternal;

namespace ModelSharingChangeManager
{
    public class VisibilityHandler
    {
        public static bool VisibilityActions(bool visualizeAdded, bool visualizeModified, bool visualizeModifiedmodified, ArrayList added, ArrayList modified, ArrayList modifiedmodified)
        {
            // Called before the group calls so that each run starts from the same baseline.
            dotTemporaryState.SetState(dotTemporaryStatesEnum.KEEPALL, dotTemporaryTransparenciesEnum.OPAQUE);

            if (visualizeModified)
            {
                dotTemporaryState.SetState(modified, dotTemporaryStatesEnum.MODIFIED_OBJECT_UPDATED, dotTemporaryTransparenciesEnum.TRANSPARENT);
            }

            if (visualizeAdded)
            {
                dotTemporaryState.SetState(added, dotTemporaryStatesEnum.NEW_OBJECT, dotTemporaryTransparenciesEnum.TRANSPARENT);
            }

            if (visualizeModifiedmodified)
            {
                // Conflicting objects are shown with the MODIFIED_OBJECT_DELETED state.
                dotTemporaryState.SetState(modifiedmodified, dotTemporaryStatesEnum.MODIFIED_OBJECT_DELETED, dotTemporaryTransparenciesEnum.TRANSPARENT);
            }

            return true;
        }
    }
}
