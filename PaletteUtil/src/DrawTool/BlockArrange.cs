/*
 * Stacks drawing blocks top to bottom inside a target rectangle. Blocks are queued with one of the
 * two Insert methods. DoVertiArrange then gives every queued block that has no fixed scale one
 * common scale so that everything fits, spaces all blocks evenly in height, centres each one
 * horizontally and maps the layout positions through TransformPoint. The queue is never cleared,
 * so a second call arranges the same blocks again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PaletteUtil;

namespace DrawTool
{
    public class BlockArrange
    {
        /// <summary>
        /// Default frame size and origin; the constructor replaces both.
        /// </summary>
        SizeF size = new Size(390, 275);
        PointF defPoint = new PointF(10, 400);

        List<ArrangeResult> blocks = new List<ArrangeResult>();

        /// <summary>
        /// The layout origin is the rectangle's left edge at Y plus Height. TransformPoint
        /// subtracts layout Y from this value, so layout Y grows toward rect.Y.
        /// </summary>
        public BlockArrange(RectangleF rect)
        {
            size = rect.Size;
            defPoint.X = rect.X;
            defPoint.Y = rect.Y + rect.Height;
        }

        /// <summary>
        /// Blocks whose database box has zero width or height, or whose scale is 0, are dropped
        /// without notice.
        /// </summary>
        public void InsertDatabaseUnFixScale(Block2D block)
        {
            RectangleF rect = block.Database.BoundingBox;
            if (rect.Height == 0 || rect.Width == 0 || block.Scale == 0)
                return;
            ArrangeResult ar = new ArrangeResult();
            ar.block = block;
            ar.fixScale = false;
            blocks.Add(ar);
        }

        /// <summary>
        /// The zero-scale check reads the block's scale before that scale is overwritten with the
        /// scale argument.
        /// </summary>
        public void InsertDatabaseFixScale(Block2D block, float scale)
        {
            RectangleF rect = block.Database.BoundingBox;
            if (rect.Height == 0 || rect.Width == 0 || block.Scale == 0)
                return;
            ArrangeResult ar = new ArrangeResult();
            ar.block = block;
            ar.block.Scale = scale;
            ar.fixScale = true;
            blocks.Add(ar);
        }

        /// <summary>
        /// Free blocks are measured by their unscaled database height, while fixed blocks are
        /// measured by their already scaled bounding box. The widest free block alone sets the
        /// width limit.
        /// </summary>
        public void DoVertiArrange(out Block2D[] results)
        {
            // 先找出非固定比例的图框，计算出统一比例
            int unFixCount = 0;
            int fixCount = 0;
            float unFixHeight = 0;
            float fixHeight = 0;
            float maxWidth = 0;
            foreach (ArrangeResult block in blocks)
            {
                RectangleF rect1 = block.block.Database.BoundingBox;
                RectangleF rect2 = block.block.BoundingBox;
                if (!block.fixScale)
                {
                    ++unFixCount;
                    unFixHeight += rect1.Height;
                    if (maxWidth < rect1.Width)
                        maxWidth = rect1.Width;
                }
                else
                {
                    ++fixCount;
                    fixHeight += rect2.Height;
                }
            }
            // k is the larger of the height ratio k1 and the width ratio k2, so the free blocks,
            // scaled by 1/k, fit in both directions at once.
            float k = 1;
            if (unFixCount > 0)
            {
                // When the fixed blocks take up exactly the frame height, k stays 1 so that the
                // division by zero is avoided.
                if (size.Height - fixHeight != 0)
                {
                    float k1 = unFixHeight / (size.Height - fixHeight);
                    float k2 = maxWidth / size.Width;
                    k = Math.Max(k2, k1);
                }
            }
            // 对所有非固定比例图框应用统一比例
            foreach (ArrangeResult block in blocks)
            {
                if (!block.fixScale)
                {
                    block.block.Scale = 1 / k;
                }
            }
            // 计算每块图像之间的间隔
            float space = (size.Height - fixHeight - unFixHeight / k) / (blocks.Count + 1);
            // A negative gap is clamped to 0, so in that case the blocks touch and can run past
            // the frame.
            if (space < 0)
                space = 0;
            // 依次放置每块图像
            float x;
            float y = space;
            foreach (ArrangeResult block in blocks)
            {
                x = (size.Width - block.block.BoundingBox.Width) * 0.5f;
                // Point is set at the block's top edge in layout terms, y plus its scaled height,
                // which TransformPoint maps to defPoint.Y minus that value.
                block.block.Point = new PointF(x, y + block.block.BoundingBox.Height);
                y += block.block.BoundingBox.Height + space;
            }
            // 将自由坐标变换为实际坐标
            foreach (ArrangeResult block in blocks)
            {
                block.block.Point = TransformPoint(block.block.Point);
            }
            // 生成输出结果
            results = new Block2D[blocks.Count];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = blocks[i].block;
            }
        }

        public PointF TransformPoint(PointF pt)
        {
            return new PointF(defPoint.X + pt.X, defPoint.Y - pt.Y);
        }

    }
}
