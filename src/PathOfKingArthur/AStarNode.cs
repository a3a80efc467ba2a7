/*
 * Models one grid cell in an A* search: each node keeps its parent, its path cost so far and a
 * Manhattan-distance estimate to a shared goal node, and the two add up to TotalCost.
 * GetSuccessors prices up to four orthogonal neighbours from a Layer. Push inserts a node into an
 * open list kept in descending TotalCost, so the cheapest node sits at the end. IsSameState and
 * Contains match nodes by coordinates alone.
 */
using System;
using System.Collections.Generic;

namespace PathOfKingArthur
{
    public class AStarNode : IComparable
    {
        private AStarNode FParent;
        public AStarNode Parent
        {
            get { return FParent; }
            set { FParent = value; }
        }
        private double FCost;
        private double FGoalEstimate;

        private int FX;
        private int FY;

        private AStarNode FGoalNode;

        public int X
        {
            get { return FX; }
        }
        public int Y
        {
            get { return FY; }
        }
        public double Cost
        {
            get { return FCost; }
            set { FCost = value; }
        }
        public double GoalEstimate
        {
            // Each read recomputes from the current coordinates, so the estimate made in the
            // constructor before FX and FY are set never goes stale.
            get { Calculate(); return FGoalEstimate; }
            set { FGoalEstimate = value; }
        }
        public double TotalCost
        {
            get { return Cost + GoalEstimate; }
        }
        public AStarNode GoalNode
        {
            get { return FGoalNode; }
            set { FGoalNode = value; Calculate(); }
        }

        int blockedInt = -1;

        public AStarNode(AStarNode AParent, AStarNode AGoalNode, double ACost)
        {
            FParent = AParent;
            FCost = ACost;
            GoalNode = AGoalNode;
        }
        public AStarNode(AStarNode AParent, AStarNode AGoalNode, double ACost, int AX, int AY)
        {
            FParent = AParent;
            FCost = ACost;
            GoalNode = AGoalNode;
            FX = AX;
            FY = AY;
        }

        public bool IsGoal()
        {
            return IsSameState(FGoalNode);
        }
        private void AddSuccessor(List<AStarNode> ASuccessors, int AX, int AY, Layer layer)
        {
            int tileValue = layer.GetCellIndex(AX, AY);

            // blockedInt is -1, so cells with index -1 are never added.
            if (tileValue == blockedInt)
            {
                return;
            }
            // Index -2 cells are kept only within one cell of the goal on both axes: with the goal
            // at (5,5), (6,4) is kept and (7,5) is dropped.
            if (layer.GetCellIndex(AX, AY) == -1 || layer.GetCellIndex(AX, AY) == -2)
            {
                if ((Math.Abs(AX - GoalNode.X) >= 2 || Math.Abs(AY - GoalNode.Y) >= 2))
                {
                    return;
                }
            }
            // Step cost is the cell index plus one: moving from cost 3 into a cell with index 2
            // gives cost 6.
            tileValue += 1;
            AStarNode ANewNode = new AStarNode(this, FGoalNode, Cost + tileValue, AX, AY);
            if (ANewNode.IsSameState(Parent)) return; // Just ignore successors that
            ASuccessors.Add(ANewNode);           // are the same state as the parent.
        }

        public bool IsSameState(AStarNode ANode)
        {
            if (ANode == null) return false;
            bool bResult = (ANode.X == FX) && (ANode.Y == FY);
            return bResult;
        }

        #region AStar specific methods
        public void Calculate() // calculate GoalEstimate
        {
            if (GoalNode != null)
            {
                double x = FX - GoalNode.X;
                double y = FY - GoalNode.Y;

                GoalEstimate = Math.Abs(x) + Math.Abs(y);
            }
            else GoalEstimate = 0;
        }

        public void GetSuccessors(List<AStarNode> ASuccessors, Layer layer)
        {
            // Clears the caller's list first, then tries x-1, y-1, x+1 and y+1 in that order.
            ASuccessors.Clear();

            AddSuccessor(ASuccessors, FX - 1, FY, layer);
            AddSuccessor(ASuccessors, FX, FY - 1, layer);
            AddSuccessor(ASuccessors, FX + 1, FY, layer);
            AddSuccessor(ASuccessors, FX, FY + 1, layer);
        }

        public virtual void PrintNodeInfo()
        {
        }
        #endregion

        public override int GetHashCode()
        {
            // Hashing stays by reference while IsSameState compares coordinates, so hash-based
            // collections keep two nodes for one cell apart.
            return base.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            // Negated so that sorting puts higher TotalCost first, the same order Push keeps.
            return -TotalCost.CompareTo(((AStarNode)obj).TotalCost);

        }


        // pushes last element on the openlist to its proper position in the list
        public List<AStarNode> Push(List<AStarNode> FOpenList)
        {
            int i = 0;
            int j;
            int k = 2;

            if (FOpenList.Count > 0)
            {
                // j starts mid-list and steps right past costlier nodes and left past cheaper
                // ones, by Count/k as k doubles; with 8 nodes that are all costlier, j goes 4, 6,
                // 7, then the step is 0 and the loop ends.
                j = FOpenList.Count / k;

                while (j != i)
                {
                    k *= 2;
                    //testing branch
                    if (FOpenList[j].TotalCost > TotalCost)
                    {
                        i = j;
                        j = j + (FOpenList.Count / k);
                    }
                    else if (FOpenList[j].TotalCost < TotalCost)
                    {
                        i = j;
                        j = j - (FOpenList.Count / k);
                    }
                    else { i = j; }
                }
                // A node costlier than the first one goes to the front, because both walks below
                // then leave j at 0.
                if (FOpenList[0].TotalCost < this.TotalCost) { j = 0; }
                // The halving steps stop near the middle, so j is walked on to the node's place;
                // one cheaper than every node goes to the end.
                while (j < FOpenList.Count && FOpenList[j].TotalCost > TotalCost) { j++; }
                while (j > 0 && FOpenList[j - 1].TotalCost < TotalCost) { j--; }
                FOpenList.Insert(j, this);
            }
            else { FOpenList.Add(this); }
            return FOpenList;
        }

        public AStarNode Contains(List<AStarNode> list)
        {
            // Returns the first node on the same cell, or null, so the caller can weigh its cost
            // against a new path.
            foreach (AStarNode n in list)
            {
                if (n.X == X && n.Y == Y)
                    return n;
            }
            return null;
        }
    }
}
