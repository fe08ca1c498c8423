/*
 * Hands out sibling ids process-wide from a static list of occupied ids. GetNextWfaSiblingId takes
 * the lowest free id from SiblingId1 upward and marks it occupied, and ReleaseSiblingId frees one
 * for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.DataStructures.Exceptions;
using Lanvarex.Wfa.DataStructures.Properties;

namespace Lanvarex.Wfa.DataStructures {
    public static class WfaSiblingIdManager {
        private static List<WfaSiblingId> OccupiedIds;
        private static WfaSiblingId NextFreeId;

        static WfaSiblingIdManager() {
            OccupiedIds = new List<WfaSiblingId>();
            NextFreeId = WfaSiblingId.SiblingId1;
        }

        /// <summary>
        /// Example: with 1 and 2 occupied it returns 3. Once all 25 are taken, stepping past
        /// SiblingId25 exceeds the largest member and throws.
        /// </summary>
        public static WfaSiblingId GetNextWfaSiblingId() {
            var tmpFreeId = WfaSiblingId.SiblingId1;

            while (OccupiedIds.Contains(tmpFreeId)) {
                tmpFreeId++;
                if ((int)tmpFreeId > (int)Enum.GetValues(typeof(WfaSiblingId)).Cast<WfaSiblingId>().Max()) throw new NoFreeWfaSiblingIdFoundException(Resources.NoFreeWfaSiblingIdFoundException);
            }

            NextFreeId = tmpFreeId;
            OccupiedIds.Add(NextFreeId);

            return NextFreeId;
        }

        /// <summary>
        /// Releasing an id that is not held does nothing.
        /// </summary>
        public static void ReleaseSiblingId(WfaSiblingId id) {
            if (OccupiedIds.Contains(id)) OccupiedIds.Remove(id);
        }
    }
}
