/// <summary>
/// Gives one text line's range in a vertex stream of six vertices per character. For example,
/// Line(12, 3) covers 18 vertices, indices 12 through 29, because EndVertexIndex is start +
/// length*6 - 1.
/// </summary>
public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }
    public int StartVertexIndex
    {
        get
        {
            return _startVertexIndex;
        }
    }
    public int EndVertexIndex
    {
        get
        {
            return _endVertexIndex;
        }
    }
    public int VertexCount
    {
        get
        {
            return _vertexCount;
        }
    }
}
