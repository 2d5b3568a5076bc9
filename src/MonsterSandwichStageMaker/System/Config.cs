/*
 * Bundles the default strategy objects used during generation: random choice of branch, end outer
 * node, crosshair and move-to-hand, and weighted choice of outer and inner monster types with four
 * equal weights of 1. stageItems has no default and stays null until assigned.
 */
using MonsterSandwichStageMaker.System.Strategy;
using MonsterSandwichStageMaker.System.Strategy.Branches;
using MonsterSandwichStageMaker.System.Strategy.Nodes;
using MonsterSandwichStageMaker.System.Strategy.OuterMonsters;
using MonsterSandwichStageMaker.System.Strategy.InnerMonsters;
using MonsterSandwichStageMaker.System.Strategy.Crosshairs;
using MonsterSandwichStageMaker.System.Strategy.MoveToHands;

namespace MonsterSandwichStageMaker.System {
    internal class Config {        
        public BranchChooser branchChooser = new RandomBranchChooser();
        public EndOuterNodeChooser endOuterNodeChooser = new RandomEndOuterNodeChooser();
        public MonsterSandwichStageMaker.System.Strategy.OuterMonsters.OuterMonsterTypeChooser outerMonsterTypeChooser = new WeightedOuterMonsterTypeChooser (new int[]{1, 1, 1, 1});
        public InnerMonsterTypeChooser innerMonsterTypeChooser = new WeightedInnerMonsterTypeChooser (new int[]{1, 1, 1, 1});
        public CrosshairChooser crosshairChooser = new RandomCrosshairChooser();
        public MoveToHandChooser moveToHandChooser = new RandomMoveToHandChooser();

        public GridItemType[] stageItems;
    }
}
