/*
 * Holds a circle as a PointD center and a radius, plus a Filled flag that starts false and that
 * neither constructor sets; all three can be changed through their properties.
 */
namespace CalveFen.GeoObject {
  public class Circle {
    private PointD center;
    private double radius;

    public PointD Center {
      get { return center; }
      set { center = value; }
    }

    public double Radius {
      get { return radius; }
      set { radius = value; }
    }

    public bool Filled {
      get { return filled; }
      set { filled = value; }
    }

    private bool filled = false;


    public Circle(PointD o, double r) {
      center = o;
      radius = r;
    }

    public Circle(double x, double y, double r) {
      center = new PointD(x, y);
      radius = r;
    }
  }
}
