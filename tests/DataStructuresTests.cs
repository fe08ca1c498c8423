/*
 * Checks the static WfaSiblingIdManager as it hands out and frees sibling ids, and
 * AEGObservableCollection, which drops null, empty and repeated strings and keeps the rest in
 * sorted order.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Exceptions;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class DataStructuresTests
    {
        [Fact]
        public void SiblingIdManagerHandsOutFreeIdsUntilNoneIsLeft()
        {
            var ids = new List<WfaSiblingId>();
            try
            {
                // The loop asks for 26 ids and must stop with this exception once none is free.
                Assert.Throws<NoFreeWfaSiblingIdFoundException>(() =>
                {
                    for (var i = 0; i < 26; i++) ids.Add(WfaSiblingIdManager.GetNextWfaSiblingId());
                });
                Assert.Equal(ids.Count, ids.Distinct().Count());
                Assert.DoesNotContain(WfaSiblingId.SiblingId0, ids);
                Assert.Contains(WfaSiblingId.SiblingId25, ids);

                WfaSiblingIdManager.ReleaseSiblingId(WfaSiblingId.SiblingId3);
                // The released id is then the only free one, so it comes straight back.
                Assert.Equal(WfaSiblingId.SiblingId3, WfaSiblingIdManager.GetNextWfaSiblingId());
            }
            finally
            {
                // The manager's state is static, so every id taken here is released for other
                // tests, even after a failed assertion.
                foreach (var id in ids) WfaSiblingIdManager.ReleaseSiblingId(id);
            }
        }

        [Fact]
        public void AegCollectionKeepsEntriesUniqueNonEmptyAndSorted()
        {
            var liste = new AEGObservableCollection<string>();
            foreach (var eintrag in new[] { "Reisekosten", "Druckkosten", "", null, "Reisekosten", "Bürobedarf" })
                liste.Add(eintrag);

            Assert.Equal(new[] { "Bürobedarf", "Druckkosten", "Reisekosten" }, liste);
        }
    }
}
