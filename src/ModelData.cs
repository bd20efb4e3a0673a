/// <summary>
/// Serializable record of a model's type, parts, thickness, angle and width, each set once through
/// the constructor.
/// </summary>
[System.Serializable]
public class ModelData
{
    public ModelType modelType;
    public PARTS parts;
    public float thick;
    public float angle;
    public float width;

    public ModelData(ModelType mType, PARTS pt, float thi, float ang, float wid)
    {
        modelType = mType;
        parts = pt;
        thick = thi;
        angle = ang;
        width = wid;
    }

    public void Print()
    {
    }
}
