/*
 * Grid search over a tiled layer: pixel positions become 40-pixel cells, and an A*-style expansion
 * runs between them. Each of the three static methods builds its own open and closed lists and
 * repeatedly expands the node at the end of the open list. It asks that node for neighbours on the
 * layer and keeps a neighbour only when no open or closed node for the same spot reports an equal
 * or lower total cost. FindPath walks parent links back from the goal to return the cell path,
 * while the two PathIsClear variants only report whether the goal was reached. Every search stops
 * at a fixed iteration cap, so a far or unreachable goal counts as failure instead of scanning the
 * whole map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using TiledLib;

namespace PathOfKingArthur
{
    /// <summary>
    /// The three static searches share one loop body and differ in their iteration caps (250, 10000
    /// and 100) and in what they return.
    /// </summary>
    public class AStar
    {
        AStarNode FStartNode;
        AStarNode FGoalNode;
        Dictionary<Point, float> FOpenList;
        Dictionary<Point, float> FClosedList;
        public AStar()
        {
            FOpenList = new Dictionary<Point, float>();
            FClosedList = new Dictionary<Point, float>();
        }

        /// <summary>
        /// Returns the cells from start to goal inclusive, start first. Failure comes in two
        /// shapes: a single (-1, -1) entry when the goal cell is rejected or the cap is hit, and an
        /// empty list when the open list runs out first.
        /// </summary>
        public static List<Point> FindPath(Vector2 AStartNode, Vector2 AGoalNode, Layer layer, float width, float height)
        {
            AStarNode nStart;
            AStarNode nGoal;
            List<AStarNode> OpenList = new List<AStarNode>();
            List<AStarNode> ClosedList = new List<AStarNode>();
            List<AStarNode> Successors = new List<AStarNode>();
            List<Point> foundPath = new List<Point>();
            Point startCell = new Point((int)AStartNode.X / 40, (int)AStartNode.Y / 40);
            // The float is truncated to int before the integer division by the 40-pixel cell size.
            // For example, X = 95.7 gives 95 / 40 = cell 2.
            nGoal = new AStarNode(null, null, 0, (int)AGoalNode.X / 40, (int)AGoalNode.Y / 40);
            List<Point> listPoints = new List<Point>();
            nStart = new AStarNode(null, nGoal, 0, (int)AStartNode.X / 40, (int)AStartNode.Y / 40);

            int Iterations = 0;
            // The cap is tested at the top of the loop with >, after Iterations has counted
            // completed expansions. So at most 251 nodes are expanded, and the 252nd pass returns
            // failure.
            int MaxIterations = 250;
            OpenList.Add(nStart);
            // A goal cell for which the layer reports -1 is rejected before any expansion,
            // returning the failure marker at once.
            if (layer.GetCellIndex(nGoal.X, nGoal.Y) == -1)
            {
                foundPath.Insert(0, new Point(-1, -1));
                return foundPath;
            }

            while (OpenList.Count > 0)
            {
                // The node at the end of the open list is the one expanded next. The same
                // reference is later pushed to the closed list and removed from the open list.
                AStarNode bestPath = OpenList[OpenList.Count - 1];

                if (bestPath.IsGoal() || Iterations > MaxIterations)
                {
                    // The cap is checked before the goal test's result is used, so reaching the
                    // goal on a pass after the cap is exceeded still reports failure.
                    if (Iterations > MaxIterations)
                    {
                        foundPath.Insert(0, new Point(-1, -1));
                        return foundPath;
                    }
                    else
                    {
                        // Following Parent links from the goal and inserting each cell at index 0
                        // yields start-first order. The walk ends at the first node whose Parent
                        // is null.
                        while (bestPath != null)
                        {
                            foundPath.Insert(0, new Point(bestPath.X, bestPath.Y));
                            bestPath = bestPath.Parent;
                        }
                        return foundPath;
                    }

                }
                bestPath.GetSuccessors(Successors, layer);

                foreach (AStarNode successor in Successors)
                {
                    // A successor is dropped when the node Contains finds for it in the open list
                    // already has the same or a lower total cost. The same test then runs against
                    // the closed list.
                    AStarNode OldOpen = null;
                    OldOpen = successor.Contains(OpenList);
                    if (OldOpen != null && successor.TotalCost >= OldOpen.TotalCost)
                    {
                        continue;
                    }

                    AStarNode OldClosed = null;
                    OldClosed = successor.Contains(ClosedList);
                    if (OldClosed != null && successor.TotalCost >= OldClosed.TotalCost)
                    {
                        continue;
                    }

                    // Only a successor that beats both records gets here, and the weaker copies
                    // are removed so its cell is held once. Removing a null reference finds no
                    // entry and leaves the list unchanged. Push returns the list to use from now
                    // on, so its result replaces OpenList.
                    OpenList.Remove(OldOpen);
                    ClosedList.Remove(OldClosed);
                    OpenList = successor.Push(OpenList);
                }
                // The expanded node goes to the closed list only after its successors are handled.
                // It is removed from the open list by value, not by its old index, because the
                // successor pushes may have changed the list.
                ClosedList = bestPath.Push(ClosedList);
                OpenList.Remove(bestPath);
                Iterations++;
            }
            // Reached only when the open list empties without meeting the goal, so the result here
            // is an empty list, not (-1, -1).
            return foundPath;
        }

        /// <summary>
        /// Runs the same search as FindPath with a 10000-iteration cap and no goal-cell check.
        /// Returns true only when the goal is reached, and false on the cap or an exhausted open
        /// list.
        /// </summary>
        public static bool PathIsClear(Vector2 AStartNode, Vector2 AGoalNode, Layer layer, float width, float height, List<int> blockedInts)
        {
            AStarNode nStart;
            AStarNode nGoal;
            List<AStarNode> OpenList = new List<AStarNode>();
            List<AStarNode> ClosedList = new List<AStarNode>();
            List<AStarNode> Successors = new List<AStarNode>();
            List<Point> foundPath = new List<Point>();

            Point startCell = Engine.ConvertPositionToCell(AStartNode);

            nGoal = new AStarNode(null, null, 0, (int)AGoalNode.X / 40, (int)AGoalNode.Y / 40);
            List<Point> listPoints = new List<Point>();
            nStart = new AStarNode(null, nGoal, 0, (int)AStartNode.X / 40, (int)AStartNode.Y / 40);

            int Iterations = 0;
            int MaxIterations = 10000;
            OpenList.Add(nStart);
            while (OpenList.Count > 0)
            {
                // Expansion, pruning and list updates match FindPath step for step; only the
                // outcome is reduced to a bool.
                AStarNode bestPath = OpenList[OpenList.Count - 1];

                if (bestPath.IsGoal() || Iterations > MaxIterations)
                {
                    if (Iterations > MaxIterations)
                    {
                        foundPath.Insert(0, new Point(-1, -1));
                        return false;

                    }
                    else
                    {
                        return true;
                    }

                }
                bestPath.GetSuccessors(Successors, layer);

                foreach (AStarNode successor in Successors)
                {
                    AStarNode OldOpen = null;
                    OldOpen = successor.Contains(OpenList);
                    if (OldOpen != null && successor.TotalCost >= OldOpen.TotalCost)
                    {
                        continue;
                    }

                    AStarNode OldClosed = null;
                    OldClosed = successor.Contains(ClosedList);
                    if (OldClosed != null && successor.TotalCost >= OldClosed.TotalCost)
                    {
                        continue;
                    }

                    OpenList.Remove(OldOpen);
                    ClosedList.Remove(OldClosed);
                    OpenList = successor.Push(OpenList);
                }
                ClosedList = bestPath.Push(ClosedList);
                OpenList.Remove(bestPath);
                Iterations++;
            }
            return false;
        }

        /// <summary>
        /// Runs the same search with a cap of 100, so only a goal reachable within about a hundred
        /// expansions counts as clear.
        /// </summary>
        public static bool PathIsClearForGameObjectToSpawn(Vector2 AStartNode, Vector2 AGoalNode, Layer collisionLayer, float width, float height, List<int> blockedInts)
        {
            AStarNode nStart;
            AStarNode nGoal;
            List<AStarNode> OpenList = new List<AStarNode>();
            List<AStarNode> ClosedList = new List<AStarNode>();
            List<AStarNode> Successors = new List<AStarNode>();
            List<Point> foundPath = new List<Point>();


            Point startCell = new Point((int)AStartNode.X / 40, (int)AStartNode.Y / 40);
            Point topCell = new Point((int)(AStartNode.X/40), (int)(AStartNode.Y - height/2) / 40);
            Point bottomCell = new Point((int)(AStartNode.X / 40), (int)(AStartNode.Y + height/2) / 40);
            Point leftCell = new Point((int)(AStartNode.X - width/2) / 40, (int)(AStartNode.Y) / 40);
            Point rightCell = new Point((int)(AStartNode.X + width/ 2) / 40, (int)(AStartNode.Y) / 40);
            
            Point topDifference = new Point(topCell.X - startCell.X, topCell.Y - startCell.Y);
            Point  bottomDifference = new Point(bottomCell.X - startCell.X, bottomCell.Y - startCell.Y);
            Point  rightDifference = new Point(rightCell.X - startCell.X, rightCell.Y - startCell.Y);
            Point  leftDifference = new Point(leftCell.X - startCell.X, leftCell.Y - startCell.Y);
            
            nGoal = new AStarNode(null, null, 0, (int)AGoalNode.X / 40, (int)AGoalNode.Y / 40);
            nStart = new AStarNode(null, nGoal, 0, (int)AStartNode.X / 40, (int)AStartNode.Y / 40);

            int Iterations = 0;
            int MaxIterations = 100;
            OpenList.Add(nStart);
            while (OpenList.Count > 0)
            {
                AStarNode bestPath = OpenList[OpenList.Count - 1];

                // As in FindPath, the cap is tested first, so hitting the goal after 101
                // expansions still returns false.
                if (bestPath.IsGoal() || Iterations > MaxIterations)
                {
                    if (Iterations > MaxIterations)
                    {
                        foundPath.Insert(0, new Point(-1, -1));
                        return false;

                    }
                    else
                    {
                        return true;
                    }

                }
                bestPath.GetSuccessors(Successors, collisionLayer);

                foreach (AStarNode successor in Successors)
                {
                    AStarNode OldOpen = null;
                    OldOpen = successor.Contains(OpenList);
                    if (OldOpen != null && successor.TotalCost >= OldOpen.TotalCost)
                    {
                        continue;
                    }

                    AStarNode OldClosed = null;
                    OldClosed = successor.Contains(ClosedList);
                    if (OldClosed != null && successor.TotalCost >= OldClosed.TotalCost)
                    {
                        continue;
                    }

                    OpenList.Remove(OldOpen);
                    ClosedList.Remove(OldClosed);
                    OpenList = successor.Push(OpenList);
                }
                ClosedList = bestPath.Push(ClosedList);
                OpenList.Remove(bestPath);
                Iterations++;
            }
            return false;
        }
    }

}
