/*
 * Recolors a UI graphic's vertices along a two-color linear gradient as a mesh effect. Each
 * ModifyMesh call first rebuilds GradientType from gradientDir and EffectGradient from vertex1 and
 * vertex2, so values set through those two properties are replaced on the next rebuild. It then
 * finds the mesh's extent along the chosen axis, maps each vertex position to 0..1 across it,
 * subtracts Offset, samples the gradient there and merges the sample into the vertex color through
 * BlendColor.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseMeshEffect
    {
        public enum Blend
        {
            Override,
            Add,
            Multiply
        }

        public enum GradientMode
        {
			Global = 0,
			Local= 1,
		}

		public GradientMode gradientMode = GradientMode.Global;
		
		public enum GradientDir
		{
			Vertical = 0,   // Top to bottom
			Horizontal = 1, // Left to right
			DiagonalLeftToRight = 2,
			DiagonalRightToLeft = 3,
		}

		public GradientDir gradientDir = GradientDir.Vertical;  // Direction for the linear gradient

		public bool overwriteAllColor = false;
        public Color vertex1 = Color.white;      // Top color
		public Color vertex2 = Color.black;      // Bottom color

        [SerializeField]
        private Blend _blendMode = Blend.Multiply;         // How the gradient is applied to the color of the graphic.
		public Blend BlendMode { get { return _blendMode; } set { _blendMode = value; } }
        
		/// <summary>
		/// Starts as black to white, but ModifyMesh overwrites it each time with a gradient from
		/// vertex1 to vertex2.
		/// </summary>
		[SerializeField]
        private UnityEngine.Gradient _effectGradient = new UnityEngine.Gradient {
			colorKeys = new GradientColorKey[]{
				new GradientColorKey(Color.black, 0.0f),
				new GradientColorKey(Color.white, 1.0f)
			}
		};

		public UnityEngine.Gradient EffectGradient { get { return _effectGradient; } set { _effectGradient = value; } }


		public enum Type
		{
			Horizontal = 0, // Left to right
			Vertical = 1,   // Top to bottom
		}
		
		[SerializeField] private Type _gradientType = Type.Vertical;
		public Type GradientType { get { return _gradientType; } set { _gradientType = value; } }
		
		/// <summary>
		/// Subtracted from each vertex's 0..1 position before sampling; example: 0.25 makes a
		/// vertex at 0.5 take the gradient color at 0.25.
		/// </summary>
		[SerializeField, Range(-1.0f, 1.0f)] private float _offset = 0f;
		public float Offset { get { return _offset; } set { _offset = value; } }


        public override void ModifyMesh (VertexHelper helper)
        {
            // Besides skipping inactive effects, this keeps the bounds search below from reading
            // vertex 0 of an empty stream.
            if (!IsActive () || helper.currentVertCount == 0) {
                return;
            }
			
			// Calculate colors
			if (gradientDir == GradientDir.Horizontal) {
				// Only Horizontal maps to the horizontal type; Vertical and both diagonal
				// directions use the vertical one.
				GradientType = Type.Horizontal;
			} else {
				GradientType = Type.Vertical;
			}
			EffectGradient = new UnityEngine.Gradient () {colorKeys = new GradientColorKey[]{new GradientColorKey(vertex1, 0.0f), new GradientColorKey(vertex2, 1.0f)}};
			// Add vertices to stream
			List<UIVertex> vertexList = new List<UIVertex> ();
			// Bounds come from this triangle-stream copy, while colors are written back through
			// the helper's own indexed vertices.
			helper.GetUIVertexStream (vertexList);
			int nCount = vertexList.Count;

			switch (GradientType) {
				case Type.Horizontal:
					float leftX, rightX, x;
					leftX = vertexList [0].position.x;
					rightX = vertexList [0].position.x;
					x = 0f;


					// Calculate length of control points
					// They may be compressed due to symbols
					// so it is not 1/(nCount-1)
					for (int i = nCount - 1; i >= 1; --i) {
						x = vertexList [i].position.x;
						if (x > rightX) {
							rightX = x;
						} else if (x < leftX) {
							leftX = x;
						}
					}

					// Example: leftX -50 and rightX 50 give rate 0.01, so a vertex at x 0 samples
					// the gradient at 0.5 before Offset.
					float rate_hor = 1.0f / (rightX - leftX);
					
					UIVertex vertex_hor = new UIVertex ();
					for (int i = 0; i < helper.currentVertCount; ++i) {
						helper.PopulateUIVertex (ref vertex_hor, i);

						// Get color gradient of control point
						vertex_hor.color = BlendColor (vertex_hor.color, EffectGradient.Evaluate ((vertex_hor.position.x - leftX) * rate_hor - Offset));
						helper.SetUIVertex (vertex_hor, i);
					}
					break;
				case Type.Vertical:
					float topY,  bottomY, y;
					topY = vertexList [0].position.y;
					bottomY = vertexList [0].position.y;
					
					
					y = 0f;
					
					
					// Calculate length of control points
					// They may be compressed due to symbols
					// so it is not 1/(nCount-1)
					for (int i = nCount - 1; i >= 1; --i) {
						y = vertexList [i].position.y;
						if (y > bottomY) {
							bottomY = y;
						} else if (y < topY) {
							topY = y;
						}
					}
					
					// topY ends as the smallest y and bottomY as the largest, so position 0,
					// vertex1's color, falls on the smallest y.
					float rate_ver = 1.0f / (bottomY - topY);
					
					UIVertex vertex_ver = new UIVertex ();
					for (int i = 0; i < helper.currentVertCount; ++i) {
						helper.PopulateUIVertex (ref vertex_ver, i);
						
						// Get color gradient of control point
						vertex_ver.color = BlendColor (vertex_ver.color, EffectGradient.Evaluate ((vertex_ver.position.y - topY) * rate_ver - Offset));
						helper.SetUIVertex (vertex_ver, i);
					}
					break;
			}
            
        }


        private Color BlendColor (Color colorA, Color colorB)
        {
            // Add sums the channels and Multiply multiplies them, both including alpha; any other
            // mode replaces the vertex color with the gradient sample.
            switch (BlendMode) {
                case Blend.Add:
				colorB = colorA + colorB;
                return colorB;
                
			case Blend.Multiply:
				colorB = colorA * colorB;
				return colorB;

			default: 
				// override
				return colorB;
            }
        }
    }
}
