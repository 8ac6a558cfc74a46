/*
 * Files wall blocks by where they stand. The area (position is its centre, size its half width and
 * height) splits into four, and each quarter again, down to maxDepth; a block goes into the leaf
 * that holds its centre, and a point or block outside the area belongs to the nearest leaf.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Quarantine.Entities
{
    public class QuadTree
    {
        private Vector2 position;
        private QuadTree[] quads;
        private List<BuildingBlock> objects = new List<BuildingBlock>();

        public QuadTree(Vector2 position, Vector2 size, int depth, int maxDepth)
        {
            this.position = position;
            if (depth < maxDepth)
            {
                Vector2 half = size / 2;
                // Lower left, upper left, lower right, upper right: the order LeafAt counts in.
                quads = new QuadTree[4];
                for (int i = 0; i < 4; i++)
                {
                    Vector2 side = new Vector2(i < 2 ? -1 : 1, i % 2 == 0 ? -1 : 1);
                    quads[i] = new QuadTree(position + side * half, half, depth + 1, maxDepth);
                }
            }
        }

        private QuadTree LeafAt(Vector2 point)
        {
            if (quads == null)
                return this;
            int index = (point.X < position.X ? 0 : 2) + (point.Y < position.Y ? 0 : 1);
            return quads[index].LeafAt(point);
        }

        public void placeObject(BuildingBlock block)
        {
            LeafAt(new Vector2(block.X, block.Y)).objects.Add(block);
        }

        public List<BuildingBlock> getObjectsInQuad(Vector2 point)
        {
            return LeafAt(point).objects;
        }

        public void clearObjects()
        {
            objects.Clear();
            if (quads != null)
            {
                foreach (QuadTree quad in quads)
                    quad.clearObjects();
            }
        }
    }
}
