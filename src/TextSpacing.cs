using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// MeshModifier based TextSpacing class
///</summary>
[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        // Only Text gives the string used to split lines; without it the mesh is left unchanged.
        Text _text = GetComponent<Text>();
        if (_text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }
        //Get the vertices
        List<UIVertex> _vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(_vertexList);
        int _currentVertCount = vh.currentIndexCount;
        UIVertex _vertex = new UIVertex();
        string[] _splittedString = _text.text.Split('\n');
        Line[] _lineIndexes = new Line[_splittedString.Length];
        //Get the lines
        for (int i = 0; i < _lineIndexes.Length; i++)
        {
            if (i == 0)
            {
                // Every line but the last counts one extra character for its newline, which also
                // takes up 6 vertices.
                _lineIndexes[i] = new Line(0, _splittedString[i].Length + 1);
            }
            else if (i > 0 && i < _lineIndexes.Length - 1)
            {
                _lineIndexes[i] = new Line(_lineIndexes[i - 1].EndVertexIndex + 1, _splittedString[i].Length + 1);
            }
            else
            {
                _lineIndexes[i] = new Line(_lineIndexes[i - 1].EndVertexIndex + 1, _splittedString[i].Length);
            }
        }

        //_text index modification.
        //Index 0 to 3 (in quad form) is character 0.
        //Index 4 (which is the Index 3 in next quad form and beyond) to 5 are degenerates to the next character verticis.
        //Note that if it is an empty _text (in this case when the character is not in the font file. ex; when you put an enter), it will returns an error.
        //Therefore, if index is a multiple of 6 and the index is outside of (or became equal to) the vert list bounds, continue the loop.     
        for (int i = 0; i < _lineIndexes.Length; i++)
        {
            // Starts 6 vertices in, so the first character of each line stays where it is.
            for (int j = _lineIndexes[i].StartVertexIndex + 6; j <= _lineIndexes[i].EndVertexIndex; j++)
            {
                // Characters that produce no vertices make the stream shorter than the computed
                // ranges, so out-of-range indices are skipped.
                if (j < 0 || j >= _vertexList.Count)
                { continue; }

                _vertex = _vertexList[j];
                // Each character moves by spacing times its position in the line, e.g. the third
                // character moves 2 × _textSpacing.
                _vertex.position += new Vector3(_textSpacing * ((j - _lineIndexes[i].StartVertexIndex) / 6), 0, 0);
                _vertexList[j] = _vertex;
                if ((j % 6) <= 2)
                {
                    // Maps stream positions 0, 1 and 2 of a character onto quad vertices 0, 1 and
                    // 2.
                    vh.SetUIVertex(_vertex, j / 6 * 4 + j % 6);
                }

                if ((j % 6) == 4)
                {
                    // Stream position 4 is quad vertex 3; positions 3 and 5 repeat vertices that
                    // are already set.
                    vh.SetUIVertex(_vertex, j / 6 * 4 + j % 6 - 1);
                }

            }
        }
    }
}
