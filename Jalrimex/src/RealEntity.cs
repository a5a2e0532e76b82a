/*
 * Implements IRealEntity with a stored host entity and a fixed picture: WorldDraw draws a 100 by
 * 200 rectangle at the origin in the host's color index. File reading and writing, transforming
 * and disposal do nothing.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Jalrimex
{
    public class RealEntity : IRealEntity, IDisposable
    {
        /// <summary>
        /// Host entity, set through a constructor, SetParent or Proxy; WorldDraw reads its
        /// ColorIndex, so it must be set before drawing.
        /// </summary>
        private Entity parent;
        
        public RealEntity()
        {
            parent = null;
        }

        public RealEntity(Entity parent)
        {
            this.parent = parent;
        }

		public void SetParent(Entity parent)
		{
			this.parent = parent;
		}

        public Entity Proxy
        {
            get { return parent; }
            set { parent = value; }
        }

        public void DwgInFields(DwgFiler filer)
        {
        }

        public void DwgOutFields(DwgFiler filer)
        {
        }     

        public string List()
        {
            return ToString();
        }

        public bool WorldDraw(WorldDraw wd)
        {
            // Corners listed in order around the rectangle in the z = 0 plane.
            Point3dCollection pts = new Point3dCollection();
            pts.Add(new Point3d(0, 0, 0));
            pts.Add(new Point3d(100, 0, 0));
            pts.Add(new Point3d(100, 200, 0));
            pts.Add(new Point3d(0, 200, 0));
            
            // Tags the polygon with selection marker 1, so a pick on it reports that subentity.
            wd.SubEntityTraits.SetSelectionMarker(new IntPtr(1));                        
            
            wd.SubEntityTraits.Color = (short)parent.ColorIndex;
            
            wd.Geometry.Polygon(pts);                                    
            
            // True tells the host that no per-viewport drawing is needed.
            return true;
        }

        public void TransformBy(Matrix3d transform)
        {
        }

        public void Dispose()
        {
            
        }

        /// <summary>
        /// Calls Dispose, which is empty here.
        /// </summary>
        ~RealEntity()
        {
            Dispose();
        }
    }
}
