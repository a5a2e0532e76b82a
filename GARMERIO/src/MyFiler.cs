namespace GARMERIO
{
    /// <summary>What a rebar shape saves and reads (ToFiler/FormFiler): read order = write order.</summary>
    class MyFiler : Autodesk.AutoCAD.DatabaseServices.DwgFiler
    {
    }
}
