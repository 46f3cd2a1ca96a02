/*
 * Batches line segments into one mesh for each of six line types. During a frame, callers pick a
 * type with GetLineTypeIdx and add segments with AddLineDrawRequest. LateUpdate turns every stored
 * segment into a quad and then empties the lists, so a line must be requested again each frame to
 * stay visible. Each type has its own child object whose material and sorting layer come from the
 * current theme and are reapplied whenever the theme changes.
 */
using UnityEngine;
using UnityEngine.Rendering;

[Pelnelin.UnitySingleton( Pelnelin.UnitySingletonAttribute.Type.CreateOnNewGameObject )]
public class LineDrawer : Pelnelin.UnitySingleton<LineDrawer>
{

	private const int			MaxNumberOfLines = 10000;
	private const int			NumberOfLineTypes = 6;
	private enum LineType
	{
		Normal,
		Secondary,
		NonFlammable,
		GeneratorNormal,
		GeneratorSecondary,
		GeneratorNonFlammable,
	}

	private const float			WorldToUVMultiplier = 0.1f;

	/// <summary>
	/// Segment endpoints are stored in consecutive pairs per type. Each endpoint has a mesh vector
	/// that sets the angle of that end's cut.
	/// </summary>
	private Vector2[,]			linePoints = new Vector2[NumberOfLineTypes, MaxNumberOfLines * 2];
	private Vector2[,]			linePointMeshVectors = new Vector2[NumberOfLineTypes, MaxNumberOfLines * 2];
	/// <summary>
	/// Count of stored points per type for this frame, which is twice the number of segments.
	/// </summary>
	private int[]				linePointsLength = new int[NumberOfLineTypes];
	
	private MeshRenderer[]		meshRenderers = new MeshRenderer[NumberOfLineTypes];
	private MeshFilter[]		meshFilters = new MeshFilter[NumberOfLineTypes];
	private Mesh[]				meshes = new Mesh[NumberOfLineTypes];
	
	private float				lineWidth = 0.06f;
	
	protected override void OnAwake()
	{
		for (int i = 0; i < NumberOfLineTypes; i++)
		{
			GameObject			holder;

			// Each type gets its own child object with a renderer and filter, so each can use its
			// own material and sorting layer.
			holder				= new GameObject( "LineType " + i, new[] { typeof( MeshRenderer ), typeof( MeshFilter ) } );
			meshRenderers[i]	= holder.GetComponent<MeshRenderer>();
			meshRenderers[i].shadowCastingMode = ShadowCastingMode.Off;
			meshRenderers[i].receiveShadows = false;
			meshRenderers[i].allowOcclusionWhenDynamic = false;

			meshFilters[i]		= holder.GetComponent<MeshFilter>();
			meshes[i]			= meshFilters[i].mesh;

			holder.transform.parent = transform;
		}

		transform.position		= -Vector3.forward * 3.0f;

		UpdateMaterials();
	}

	void UpdateMaterials()
	{
		GameTheme				theme;

		theme					= GameThemeManager.Theme;
		lineWidth				= theme.lineWidth;

		// Normal line
		meshRenderers[(int)LineType.Normal].material = theme.NormalLineMaterial;
		meshRenderers[(int)LineType.Normal].sortingLayerName = "NormalLine";

		// Secondary line
		meshRenderers[(int)LineType.Secondary].material = theme.SecondaryLineMaterial;
		meshRenderers[(int)LineType.Secondary].sortingLayerName = "SecondaryLine";
		
		// Non-flammable line
		meshRenderers[(int)LineType.NonFlammable].material = theme.NonFlammableLineMaterial;
		meshRenderers[(int)LineType.NonFlammable].sortingLayerName = "NormalLine";
		
		// Generator Normal line
		meshRenderers[(int)LineType.GeneratorNormal].material = theme.GeneratorNormalLineMaterial;
		meshRenderers[(int)LineType.GeneratorNormal].sortingLayerName = "NormalLine";

		// Generator Secondary line
		meshRenderers[(int)LineType.GeneratorSecondary].material = theme.GeneratorSecondaryLineMaterial;
		meshRenderers[(int)LineType.GeneratorSecondary].sortingLayerName = "SecondaryLine";
		
		// Generator Non-flammable line
		meshRenderers[(int)LineType.GeneratorNonFlammable].material = theme.GeneratorNonFlammableMaterial;
		meshRenderers[(int)LineType.GeneratorNonFlammable].sortingLayerName = "NormalLine";
	}

	public void AddLineDrawRequest( int lineTypeIdx, Vector2 p1, Vector2 p2, Vector2 p1MeshVec, Vector2 p2MeshVec )
	{
		AddLine( lineTypeIdx, p1, p2, p1MeshVec, p2MeshVec );
	}
	
	public int GetLineTypeIdx( ShapeBehaviour shape )
	{
		// Non-flammable takes precedence over secondary, and a generator flame selects the
		// generator variant of either.
		if( shape.generatorFlame )
		{
			if( shape.nonFlammable )
				return (int)LineType.GeneratorNonFlammable;
			if( shape.secondaryLine )
				return (int)LineType.GeneratorSecondary;
			return (int)LineType.GeneratorNormal;
		}
		else
		{
			if( shape.nonFlammable )
				return (int)LineType.NonFlammable;
			if( shape.secondaryLine )
				return (int)LineType.Secondary;
			return (int)LineType.Normal;
		}
	}

	/// <summary>
	/// Each segment takes two consecutive slots. At most MaxNumberOfLines segments per type fit in
	/// one frame, and a further call indexes past the array end and throws.
	/// </summary>
	private void AddLine( int lineTypeIdx, Vector2 p1, Vector2 p2, Vector2 p1MeshVec, Vector2 p2MeshVec )
	{
		linePoints[lineTypeIdx, linePointsLength[lineTypeIdx]] = p1;
		linePointMeshVectors[lineTypeIdx, linePointsLength[lineTypeIdx]] = p1MeshVec;
		linePointsLength[lineTypeIdx]++;
		linePoints[lineTypeIdx, linePointsLength[lineTypeIdx]] = p2;
		linePointMeshVectors[lineTypeIdx, linePointsLength[lineTypeIdx]] = p2MeshVec;
		linePointsLength[lineTypeIdx]++;
	}

	private void UpdateMeshData()
	{
		for (int i = 0; i < NumberOfLineTypes; i++)
		{
			int					lineCount;
			
			Vector3[]			vertices;
			Vector2[]			meshUvs1;
			int[]				triangles;
			
			Quaternion			eulerRotation;
			
			float				halfWidth;
			
			lineCount			= linePointsLength[i] / 2;
			
			vertices			= new Vector3[lineCount * 4 * 2];
			meshUvs1			= new Vector2[lineCount * 4 * 2];
			triangles			= new int[lineCount * 2 * 3 * 2];
			
			eulerRotation		= Quaternion.Euler( 0.0f, 0.0f, 90.0f );
			
			halfWidth			= GameThemeManager.Theme.lineWidth / 2.0f;
			
			int					vi = 0;
			int					ti = 0;
			int					ui = 0;
			
			for (int j = 0; j < linePointsLength[i]-1; j += 2)
			{
				Vector2				p1, p2;
				Vector2				p1MeshVec, p2MeshVec;
				Vector2				dirNormal;
				Vector2				dir;
				
				float				lineLength;
				
				float				p1NormalAngle;
				float				p2NormalAngle;
				
				float				p1width	, p2width;
				
				p1					= linePoints[i, j];
				p2					= linePoints[i, j+1];
				
				p1MeshVec			= linePointMeshVectors[i, j];
				p2MeshVec			= linePointMeshVectors[i, j+1];
				
				dir					= (p2 - p1).normalized;
				// Rotating dir by 90 degrees gives the left-hand normal along which the quad is
				// widened.
				dirNormal			= (Vector2)( eulerRotation * dir ).normalized;
				lineLength			= (p2 - p1).magnitude;
				
				p1NormalAngle		= Vector2.SignedAngle( dirNormal, p1MeshVec );
				p2NormalAngle		= Vector2.SignedAngle( dirNormal, p2MeshVec );
				
				// Shifts each end along the segment by halfWidth × tan of the angle between the
				// normal and the mesh vector. This slants the end so it lies along that vector,
				// letting neighbouring segments meet; at 45 degrees the shift equals halfWidth.
				p1width				= halfWidth * Mathf.Tan( p1NormalAngle * Mathf.Deg2Rad );
				p2width				= halfWidth * Mathf.Tan( p2NormalAngle * Mathf.Deg2Rad );
				
				// A shift larger than lineWidth falls back to a square end. When lineWidth equals
				// the theme width, this happens past about 63.4 degrees, where tan exceeds 2.
				if( p1width > lineWidth || p1width < -lineWidth)
					p1width = 0.0f;
				if( p2width > lineWidth || p2width < -lineWidth)
					p2width = 0.0f;
				
				
				// Two triangles cover the four corners written below, in the order p1 left, p1
				// right, p2 right, p2 left.
				triangles[ti++]		= vi;
				triangles[ti++]		= vi + 1;
				triangles[ti++]		= vi + 2;
				
				triangles[ti++]		= vi + 2;
				triangles[ti++]		= vi + 3;
				triangles[ti++]		= vi;
				
				Vector2				normalWidth;
				
				normalWidth			= dirNormal * halfWidth;
				
				vertices[vi++]		= p1 + normalWidth - dir * p1width;
				vertices[vi++]		= p1 - normalWidth + dir * p1width;
				vertices[vi++]		= p2 - normalWidth + dir * p2width;
				vertices[vi++]		= p2 + normalWidth - dir * p2width;
				
				// U runs across the line and V along it at 0.1 per world unit, so a 5-unit segment
				// spans V from 0 to 0.5.
				meshUvs1[ui++] = new Vector2(0.0f, 0.0f);
				meshUvs1[ui++] = new Vector2(1.0f, 0.0f);
				meshUvs1[ui++] = new Vector2(1.0f, lineLength * WorldToUVMultiplier);
				meshUvs1[ui++] = new Vector2(0.0f, lineLength * WorldToUVMultiplier);
			}
			
			// Every type's mesh is rebuilt each frame; with no segments, it gets empty vertex and
			// index arrays.
			meshes[i].Clear();
			meshes[i].vertices = vertices;
			meshes[i].triangles = triangles;
			meshes[i].uv = meshUvs1;
		}
	}
	
	void LateUpdate()
	{
		UpdateMeshData();
		
		for (int i = 0; i < NumberOfLineTypes; i++)
		{
			// Clearing after building means segments requested after this LateUpdate are drawn in
			// the next frame's mesh.
			linePointsLength[i] = 0;
		}
	}
	
	private void OnEnable()
	{
		GameThemeManager.EventThemeChange	+= OnThemeChanged;
	}
	
	private void OnDisable()
	{
		GameThemeManager.EventThemeChange	-= OnThemeChanged;
	}

	private void OnThemeChanged()
	{
		UpdateMaterials();
	}

}
