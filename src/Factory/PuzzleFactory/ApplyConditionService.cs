/*
 * Applies a saved puzzle condition to freshly created piece groups. It splits the groups by
 * whether the condition marks them as fixed, and locks the fixed ones in place. For each saved
 * free-group entry, it merges the selected unfixed groups into one and moves the result to the
 * saved x, y. Only those merged groups are registered with the piece manager; fixed groups are not
 * passed to Register here.
 */
namespace ElnoDex.Factory.PuzzleFactory {
    using ElnoDex.Model.SaveData;
    using System.Linq;
    using System.Collections.Generic;
    using UnityEngine;

    public class ApplyConditionService {
        public ApplyConditionService() {
        }

        public void Apply(List<PieceGroup> groups, PuzzleCondition condition) {
            // A key is present only if at least one group falls on that side, which is why both
            // helpers check ContainsKey first.
            var fixedMap = groups.GroupBy(group => condition.IsFixed(group))
                                 .ToDictionary(e => e.Key, e => e.ToList());

            FixCorrectGroups(fixedMap);
            var connectedGroups = ConnectFreeGroups(fixedMap, condition.free_groups);

            PieceManager.GetInstance().Register(connectedGroups);
        }

        private void FixCorrectGroups(Dictionary<bool, List<PieceGroup>> groups) {
            if (!groups.ContainsKey(true))
                return;

            groups[true].ForEach(g => g.Fix());
        }

        private List<PieceGroup> ConnectFreeGroups(Dictionary<bool, List<PieceGroup>> groups, PieceGroupCondition[] conditions) {
            if (!groups.ContainsKey(false))
                return new List<PieceGroup>();

            return ConnectGroups(groups[false], conditions);
        }

        private List<PieceGroup> ConnectGroups(List<PieceGroup> groups, PieceGroupCondition[] conditions) {
            var collection = new List<PieceGroup>();

            // Each condition yields exactly one result group. With three conditions, three groups
            // are registered, however many pieces each one selects.
            foreach (var cond in conditions) {
                var targetGroups = cond.Select(groups);
                var connected = Connect(targetGroups);
                connected.SetPosition(new Vector3(cond.x, cond.y, 0));
                collection.Add(connected);
            }

            return collection;
        }

        private PieceGroup Connect(List<PieceGroup> groups) {
            // First throws if a condition selects no groups. For [A, B, C] the fold computes
            // A.Connect(B), then connects that result with C.
            var first = groups.First();
            return groups.Skip(1).Aggregate(first, (sum, elem) => sum.Connect(elem));
        }
    }
}
