/*
 * Builds a playable level from an XML description. GetLevel reads the background layer offsets,
 * then the sky, best time and border texture, then the camera limits, then every block polygon and
 * every entity, and turns each one into GameObjects under the subLevel parents. Blocks become
 * triangulated, textured meshes, and foreground blocks also get an extruded mesh collider; runs of
 * edge-tagged vertices become separate strip meshes. LoadLevel runs this parse and then hands the
 * start position and the strawberry and secret counts to a game controller. The parse order
 * matters: layers exist before the blocks that refer to them, and the border texture is known
 * before the limits build the walls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class PolygonTester : MonoBehaviour {
	public TextAsset LevelAsset;
	public bool fromAsset;
	/// <summary>
	/// Prefabs chosen by index in the set methods below: 0 start, 1 finish, 2 strawberry, 3
	/// wrecker, 4 checkpoint, 5 secret.
	/// </summary>
	public GameObject[] StartFinishOtherObjects;
	/// <summary>
	/// Parent transforms by index: 0 foreground blocks, 1 background blocks, 2 pickups, hazards,
	/// checkpoints and trees, 3 edge strips, 4 parallax layers.
	/// </summary>
	public Transform[] subLevel;
	private int lobjects = 0;
	/// <summary>
	/// LoadLevel reports to gameController when it is set and otherwise to splitGameController,
	/// while setLimits informs each one that is set.
	/// </summary>
	public GameController gameController;
	public SplitGameController splitGameController;
	
	/// <summary>
	/// Filled from the PlayerStart entity during parsing; LoadLevel then raises it by one unit
	/// before reporting it.
	/// </summary>
	public Vector3 startpos;
	
	/// <summary>
	/// Physics material given to every block collider built in UpdateCollider.
	/// </summary>
	public PhysicMaterial groundMat;
	
	public GameObject skyGameObject;
	public MeshRenderer customSkyRenderer;

	/// <summary>
	/// When false, LoadLevel builds the level without notifying any controller.
	/// </summary>
	public bool game = true;
	
	/// <summary>
	/// Tree prefabs; setTree picks one at random for each Tree1 or Tree2 sprite.
	/// </summary>
	public GameObject[] trees;
	
	/// <summary>
	/// GameObjects added by CreateLayer in document order, so a block's layerid is the index of its
	/// layeroffset element.
	/// </summary>
	ArrayList globalLayers = new ArrayList(); // layers like smth moving in background
	
	/// <summary>
	/// Incremented once per Strawberry and per Secret entity; LoadLevel does not reset them, so a
	/// second load on the same instance adds to the earlier counts.
	/// </summary>
	private int straws;
	private int secrets;
	/// <summary>
	/// Texture name from the border element inside info; setLimits falls back to the default
	/// material while it is still null.
	/// </summary>
	private string borderTexture;
	
	/// <summary>
	/// Thickness in world units of each of the four walls that setLimits builds around the level
	/// limits.
	/// </summary>
	private float borderSize = 5f;
	
	/// <summary>
	/// Set from the time element inside info; it keeps its previous value when that element is
	/// missing or empty.
	/// </summary>
	private float bestTime;
	
	void Start() {
	}
	
	public int StrawsCount() {
		return straws;
	}
	
	/// <summary>
	/// Parses and builds the level, raises the start height, and reports it with the pickup counts;
	/// when game is true, one of the two controllers must be assigned.
	/// </summary>
	public void LoadLevel(int mlevel, int mpack) {
		
		GetLevel(mlevel, mpack);
		
		startpos.y += 1f;
		if (game) {
			if (gameController != null)
				gameController.levelReady(startpos, straws, secrets);
			else
				splitGameController.levelReady(startpos, straws, secrets);
		}
		
	}

	public float getBestTime() {
		return bestTime;
	}
	
	/*load and parse level from xml*/
	void GetLevel(int mlevel, int pack) {
		
		// The resource path is the pack folder from StatisticsCollector, a slash and the level
		// number; when fromAsset is set, the XML comes from LevelAsset instead.
		TextAsset txtAsset = (TextAsset)Resources.Load(StatisticsCollector.getPackPath(pack) + "/" + mlevel, typeof(TextAsset));
		
		if (txtAsset == null) print("level null");
		
		XmlDocument xmlDoc = new XmlDocument();
		if (!fromAsset) // load from local folder (user levels)
			xmlDoc.LoadXml(txtAsset.text);
		else { // load from asset (editor)
			xmlDoc.LoadXml(LevelAsset.text);
		}
		
		// Layers are created first because blocks marked islayer look up their parent in
		// globalLayers by layerid.
		XmlNode layersNode = xmlDoc.GetElementsByTagName("layeroffsets").Item(0); // get backgrounds layers data
		if (layersNode != null) { // if backgrounds exist
			// Each layeroffset needs x, y and frontlayer attributes, and any other child node is
			// skipped.
			foreach (XmlNode layerOffset in layersNode.ChildNodes) { // create layers
				if (layerOffset.Name == "layeroffset") 
					CreateLayer(float.Parse(layerOffset.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(layerOffset.Attributes["y"].Value, CultureInfo.InvariantCulture), bool.Parse(layerOffset.Attributes["frontlayer"].Value));
			}
		}

		// Only the first info element is read; its sky, time and border children may come in any
		// order.
		XmlNode infoNode = xmlDoc.GetElementsByTagName("info").Item(0);
		bool hasSky = false;
		if (infoNode != null) {
			foreach (XmlNode info in infoNode.ChildNodes) {
				
				if (info.Name == "sky") { // if want to change sky, find array from resources (by designer of course)
					if (info.InnerText != null) {
						setSky(info.InnerText);
						hasSky = true;
					}
				}
				
				if (info.Name == "time") { // best level time
					if (!string.IsNullOrEmpty(info.InnerText)) 
						bestTime = float.Parse(info.InnerText, CultureInfo.InvariantCulture);
				}

				if (info.Name == "border") { // border texture
					if (info.Attributes["texture"].Value != null) 
						borderTexture = info.Attributes["texture"].Value;
				}
				
			}
		}
		
		// A level with no sky element gets the default sky through setSky(null).
		if (!hasSky) { // default sky
			setSky(null);
		}
		
		// Read after info, so setLimits already sees the border texture; the limits element and
		// all four of its attributes are required.
		XmlNode limitsNode = xmlDoc.GetElementsByTagName("limits").Item(0); // get level limits
		setLimits(
				float.Parse(limitsNode.Attributes["left"].Value, CultureInfo.InvariantCulture), 
				float.Parse(limitsNode.Attributes["right"].Value, CultureInfo.InvariantCulture), 
				float.Parse(limitsNode.Attributes["top"].Value, CultureInfo.InvariantCulture), 
				float.Parse(limitsNode.Attributes["bottom"].Value, CultureInfo.InvariantCulture)
				);
		
		// Every block element in the document, at any depth, becomes one polygon object.
		XmlNodeList levelContentNode = xmlDoc.GetElementsByTagName("block"); // get all the objects
		
		foreach (XmlNode levelItem in levelContentNode) { // for each object in xml
			
			XmlNodeList levelItemX = levelItem.ChildNodes;
			
			// Polygon outline in the order given; CreateObject triangulates it.
			ArrayList vertices = new ArrayList(); // 2d vertices of object

			// Collects a run of consecutive vertices that share one edge name. Example with edges
			// a, a, b, none: the run [a, a] is drawn when b arrives, and the run [b] is drawn at
			// the vertex with no edge.
			EdgeEffect edgeEffect = new EdgeEffect(); // edge effect object
			
			bool hasPh = false;
			bool back = false;
			bool islayer = false;
			bool dynamicO = false;
			int layerid = 0;
			Vector3 pos = Vector3.zero;
			string textureName = null;
			
			foreach (XmlNode itemInf in levelItemX) { // for each descriptor of object
				
				if (itemInf.Name == "position") { // pos
					
					// pos stays Vector3.zero until this descriptor is read, so edge runs drawn
					// before it are placed at the origin.
					pos = new Vector3(float.Parse(itemInf.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(itemInf.Attributes["y"].Value, CultureInfo.InvariantCulture), 0);
					
					// Each flag is optional; a missing or unparsable value leaves false, or layer
					// 0, since TryParse writes the default on failure.
					if (itemInf.Attributes["physics"] != null) bool.TryParse(itemInf.Attributes["physics"].Value, out hasPh); 
					if (itemInf.Attributes["background"] != null) bool.TryParse(itemInf.Attributes["background"].Value, out back);
					if (itemInf.Attributes["islayer"] != null) bool.TryParse(itemInf.Attributes["islayer"].Value, out islayer);
					if (itemInf.Attributes["layerid"] != null) {
						int.TryParse(itemInf.Attributes["layerid"].Value, out layerid);
					}
					if (itemInf.Attributes["dynamic"] != null) bool.TryParse(itemInf.Attributes["dynamic"].Value, out dynamicO);
					
				}
				
				if (itemInf.Name == "usetexture") { // texture id
					textureName = itemInf.Attributes["id"].Value;
				}
				
				if (itemInf.Name == "vertex") { // vertex data
					Vector2 vertex = new Vector2(float.Parse(itemInf.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(itemInf.Attributes["y"].Value, CultureInfo.InvariantCulture));
					
					vertices.Add(vertex); // add to object vertices
					
					if (itemInf.Attributes["edge"] != null) { // edge effect
						// A vertex whose edge name differs from the current run's name ends that
						// run and opens a new one.
						if (edgeEffect.getName() != itemInf.Attributes["edge"].Value) { // if we have diferent edges
							int edgesize = edgeEffect.getEffectSize();
							// The strip parent is filled while at the origin and only then moved
							// to pos, so each strip ends up at pos plus the (0,0,-0.1) offset set
							// in DrawLineEffects.
							if (edgesize > 0) {
								// spawn edge
								GameObject effectLine = new GameObject("line");
								effectLine.transform.parent = subLevel[3].transform;
								for (int j = 0; j < edgesize; j++) {
									DrawLineEffects(edgeEffect.getEffect(j), effectLine, edgeEffect.getName());
								}
								effectLine.transform.position = pos;
							}
							// The vertex that changed the name opens the new run and is not part
							// of the run just drawn.
							edgeEffect = new EdgeEffect();
							edgeEffect.addVertice(vertex, itemInf.Attributes["edge"].Value);
						}
						else {
							edgeEffect.addVertice(vertex, itemInf.Attributes["edge"].Value);
						}
					}
					else {
						// A vertex without an edge attribute closes any open run and starts an
						// empty one; the vertex itself belongs to no run.
						int edgesize = edgeEffect.getEffectSize();
						if (edgesize > 0) {
							// spawn edge
							GameObject effectLine = new GameObject("line");
							effectLine.transform.parent = subLevel[3].transform;
							for (int j = 0; j < edgesize; j++) {
								DrawLineEffects(edgeEffect.getEffect(j), effectLine, edgeEffect.getName());
							}
							effectLine.transform.position = pos;
						}
						edgeEffect = new EdgeEffect();
					}
				}
			}
			
			// Draws a run still open after the last descriptor, as when the outline ends on edge
			// vertices.
			if (edgeEffect.getSize() > 0) {
				int edgesize = edgeEffect.getEffectSize();
				if (edgesize > 0) {
					// spawn edge
					GameObject effectLine = new GameObject("line");
					effectLine.transform.parent = subLevel[3].transform;
					for (int j = 0; j < edgesize; j++) {
						DrawLineEffects(edgeEffect.getEffect(j), effectLine, edgeEffect.getName());
					}
					effectLine.transform.position = pos;
				}
				edgeEffect = new EdgeEffect();
			}
			
			// Built only after all descriptors are read, since position, flags and texture may
			// follow the vertices in the XML.
			CreateObject(pos, (Vector2[])vertices.ToArray(typeof(Vector2)), hasPh, back, islayer, layerid, textureName, dynamicO); // create after reading all desctiprions
		}
		
		// Entities are handled after blocks. An unknown typeid is ignored, and each position child
		// of an entity spawns one object.
		XmlNodeList levelObjectNode = xmlDoc.GetElementsByTagName("entity"); // get all the game objects
		
		foreach (XmlNode levelItem in levelObjectNode) { // para cada objeto no xml
			
			switch (levelItem.Attributes["typeid"].Value) {
			case "PlayerStart": //PlayerStart
				foreach (XmlNode posi in levelItem) { // for each descriptor of level object
					if (posi.Name == "position") { 
						startpos = new Vector3(float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture), 0);
						// With several PlayerStart positions, startpos keeps the last one read,
						// though each one still spawns a start marker.
						setStart(startpos);
					}
				}
				break;
				
			case "EndOfLevel": // finish
				foreach (XmlNode posi in levelItem) {
					if (posi.Name == "position") {
						setFinish(new Vector3(float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture), 0));
					}
				}
				break;
				
			case "Strawberry": // strawberry
				foreach (XmlNode posi in levelItem) {
					if (posi.Name == "position") {
						setStrawberry(new Vector3(float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture), 0));
					}
				}
				break;

			case "Secret": // secret
				foreach (XmlNode posi in levelItem) {
					if (posi.Name == "position") {
						setSecret(new Vector3(float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture), 0));
					}
				}
				break;
				
			case "Wrecker": // wrecker
				foreach (XmlNode posi in levelItem) {
					if (posi.Name == "position") {
						setWrecker(new Vector3(float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture), 0));
					}
				}
				break;
				
			case "Checkpoint": // checkpoint
				foreach (XmlNode posi in levelItem) {
					if (posi.Name == "position") {
						if (posi.Attributes["angle"] != null) {
							// The angle attribute is optional; without it the checkpoint gets 0
							// degrees about z.
							setCheckpoint(new Vector3(float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture), 0),
											float.Parse(posi.Attributes["angle"].Value, CultureInfo.InvariantCulture));
						}
						else {
							setCheckpoint(new Vector3(float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture), 0), 0);
						}
					}
				}
				break;

			case "Sprite": // sprites
				
				// Only sprites whose name param is Tree1 or Tree2 produce an object; the z param
				// is kept in pos and negated by setTree.
				bool isTree = false;
				Vector3 pos = Vector3.zero;
					
				foreach (XmlNode posi in levelItem) {
					if (posi.Name == "position") {
						pos.x = float.Parse(posi.Attributes["x"].Value, CultureInfo.InvariantCulture);
						pos.y = float.Parse(posi.Attributes["y"].Value, CultureInfo.InvariantCulture);
					}
					if (posi.Name == "param") {
						if (posi.Attributes["name"] != null && posi.Attributes["name"].Value == "z") {
							pos.z = float.Parse(posi.Attributes["value"].Value, CultureInfo.InvariantCulture);
						}
						else if (posi.Attributes["name"] != null && posi.Attributes["name"].Value == "name") {
							if (posi.Attributes["value"].Value == "Tree1") {
								isTree = true;
							}
							else if (posi.Attributes["value"].Value == "Tree2") {
								isTree = true;
							}
						}
					}
				}
				if (isTree) {
					setTree(pos);
				}
				break;
			}
		}
		
	}
	
	void Update() {
		               
	}
	
	// create object function
	void CreateObject(Vector3 pos, Vector2[] vertices2D, bool physic, bool background, bool islayer, int layerid, string texturename, bool dynamicS) {
		
		// Builds one block: its parent and depth come from its kind, then a triangulated mesh, a
		// material, and for foreground blocks a collider.
		GameObject go = new GameObject("object"+lobjects);
		
		// Foreground blocks get a random z between 0 and 0.06, so overlapping blocks rarely share
		// one exact depth.
		if (!background && !islayer) { // if not background nor layer means object xist aways
			go.transform.parent = subLevel[0].transform;
			pos.z = UnityEngine.Random.Range(0f, 0.06f);
			go.transform.position = pos;
		}
		else {
			// Background blocks sit at z 0.5, behind foreground blocks; a block marked both
			// background and layer is placed as background first, then reparented by the layer
			// branch.
			if (background) { // setup background object
				pos.z = 0.5f;
				go.transform.parent = subLevel[1].transform;
				go.transform.position = pos;	
			}
			if (islayer) { // setup layer object
				// A layer block takes its layer's z and becomes its child, so moving the layer
				// moves the block; layerid must be below the number of layeroffset elements.
				pos.z = ((GameObject)globalLayers[layerid]).transform.position.z;
				go.transform.parent = ((GameObject)globalLayers[layerid]).transform;
				go.transform.position = pos;
			}
		}

		// 2d to 3d vertice conversion
		Vector3[] vertices = new Vector3[vertices2D.Length];
		// Vertices keep z 0 in local space, so depth comes only from the object's position.
		for (int i = 0; i < vertices.Length; i++)
			vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
		// using Triangulate for conaval convex triangulation
		int[] indices = Triangulate.Points (new List<Vector3> (vertices));
		
		Mesh objMesh = new Mesh ();
		objMesh.vertices = vertices;
		objMesh.triangles = indices;
		objMesh.RecalculateNormals();
		objMesh.RecalculateBounds();
		// The UVs are the polygon's own x and y, so texture coordinates grow with block size
		// instead of being stretched once over each block.
		objMesh.uv = vertices2D;
		
		go.AddComponent(typeof(MeshRenderer));
		MeshFilter filter = go.AddComponent(typeof(MeshFilter)) as MeshFilter;
		filter.mesh = objMesh;
		
		go.renderer.castShadows = false;
		go.renderer.receiveShadows = false;
		
		// A missing or unknown texture name falls back to the default block material.
		Material tmpMat = (Material)Resources.Load(GlobalVar.BLOCK_TEXTURES_PATH+texturename, typeof(Material));
		if (tmpMat !=null) go.renderer.material = tmpMat;
		else {
			tmpMat = (Material)Resources.Load(GlobalVar.BLOCK_TEXTURES_PATH+GlobalVar.DEFAULT_MATERIAL, typeof(Material));
			go.renderer.material = tmpMat;
		}

		// Only foreground blocks collide; background and layer blocks are visual only.
		if (!islayer && !background) {
			
			// collider co's
			GameObject colliderObject = new GameObject("collider" + lobjects);
			// The collider sits on a child object that is tagged and layered as ground, at the
			// block's position.
			colliderObject.transform.parent = go.transform;
			colliderObject.transform.position = go.transform.position;
			colliderObject.layer = GlobalVar.GROUND_LAYER;
			colliderObject.tag = GlobalVar.TAG_GROUND;
			
			UpdateCollider(vertices, indices, colliderObject, physic);
		}
		
		// Physics blocks get a Rigidbody that moves in x and y and turns only about z, and
		// needConvex already made their collider convex.
		if (physic) {
			Rigidbody rigidBody = go.AddComponent(typeof(Rigidbody)) as Rigidbody;
			rigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY; 
			// mass
			rigidBody.mass = 20;
		}
		
	}
	
	// update mesh collider
	void UpdateCollider(Vector3[] vertices, int[] indices, GameObject collideobj, bool needConvex)
    {
		// Builds a collider mesh by extruding the outline one unit deep along z, adding side walls
		// only.
		MeshCollider meshCollider = collideobj.AddComponent(typeof(MeshCollider)) as MeshCollider;
		
        List<Vector3> combinedVertices = new List<Vector3>();
        List<int> combinedIndices = new List<int>();
        
		float colliderScale = 1;
		bool extrude = true, backwards = false;
        
        // extrude dat shiz
        if (extrude)
        {
            // Each vertex is added twice, at z +0.5 and then at z -0.5, so outline vertex k maps
            // to indices 2k and 2k+1.
            Vector3 offset = new Vector3(0, 0, colliderScale/2);
            
            for (int i=0; i < vertices.Length; i++)
            {
                combinedVertices.Add(vertices[i] + offset);
                combinedVertices.Add(vertices[i] - offset);
            }
            
            // make da walls
            for (int i=0; i < combinedVertices.Count; i+=2)
            {
                // Two triangles join each front/back pair to the next pair, and the modulo wraps
                // the last pair to the first. Example with 3 outline vertices (6 entries): at i=4,
                // one=5, two=0 and three=1, which closes the loop.
                int one = (i + 1) % combinedVertices.Count;
                int two = (i + 2) % combinedVertices.Count;
                int three = (i + 3) % combinedVertices.Count;
                
                combinedIndices.Add(i);
                combinedIndices.Add(two);
                combinedIndices.Add(one);
                
                combinedIndices.Add(two);
                combinedIndices.Add(three);
                combinedIndices.Add(one);
            }
        }
        
        if (backwards) // add indices backwards (for reverse-culleddness)
        {
            for (int i=0; i < indices.Length; i++)
                indices[i] += combinedVertices.Count; // offset the extruded vertices
                
            combinedVertices.AddRange(vertices);
            combinedIndices.AddRange(indices);
        }
        
        
        Mesh mesh = meshCollider.sharedMesh;
        if (mesh == null)
        {
            mesh = new Mesh();
            mesh.name = "PolySprite_Collider";
        }
        
        // Clearing first drops the old triangles, so the new vertex array is not checked against
        // stale indices.
        mesh.Clear(); // very important!!! or else meshCollider freaks out
        
        mesh.vertices = combinedVertices.ToArray();
        mesh.triangles = combinedIndices.ToArray();
        mesh.RecalculateNormals();
        mesh.Optimize();
        
        // Assigning null before the mesh makes the collider take up the new geometry even when it
        // is the same Mesh instance.
        meshCollider.sharedMesh = null;
        meshCollider.sharedMesh = mesh;
        
        
        meshCollider.sharedMaterial = groundMat;
        
        if (needConvex)
            meshCollider.convex = true;
    }
	
	// draw edge effects
	void DrawLineEffects(Vector2[] vertices2D, GameObject effectLine, string effectName) {
		
		// Builds one strip mesh for an edge segment as a child of effectLine, 0.1 in front in z; a
		// null segment is skipped.
		if (vertices2D == null) return;
		
		GameObject go = new GameObject("lineeffect");
		
		go.transform.parent = effectLine.transform;
		go.transform.position = new Vector3(0, 0, -0.1f);
		
		Vector3[] vertices = new Vector3[vertices2D.Length];
		for (int i = 0; i < vertices.Length; i++)
			vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
		int[] indices = Triangulate.Points (new List<Vector3> (vertices)); // triangulate!
		
		Mesh objMesh = new Mesh ();
		objMesh.vertices = vertices;
		objMesh.triangles = indices;
		objMesh.RecalculateBounds();
		
		objMesh.Optimize();
		
		// The UV transform scales u by 4 and shifts v up by 0.03: (0,1) becomes (0,1.03), (0,0)
		// becomes (0,0.03), (1,1) becomes (4,1.03) and (1,0) becomes (4,0.03).
		Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(0, 0.03f, 0), Quaternion.Euler(0, 0, 0), new Vector3(4, 1, 1));
		Vector2[] arr = new Vector2[vertices.Length];
		
		// Vertex i in the first half gets the top v and its mirror at length-1-i gets the bottom
		// v, while u alternates between 0 and 4. Example with 4 vertices: arr[0]=(0,1.03),
		// arr[3]=(0,0.03), arr[1]=(4,1.03), arr[2]=(4,0.03). With an odd count, the middle vertex
		// keeps (0,0).
		bool leftU = true;
		// only works for rects
		for (int i = 0; i < arr.Length / 2; i++) { 
			if (leftU) {
				Vector3 res1 = matrix.MultiplyPoint(new Vector3(0, 1, 0));
				Vector3 res2 = matrix.MultiplyPoint(new Vector3(0, 0, 0));
				
				arr[i] = new Vector2(res1.x, res1.y);
				arr[vertices.Length-1-i] = new Vector2(res2.x, res2.y);
			}
			else {
				Vector3 res1 = matrix.MultiplyPoint(new Vector3(1, 1, 0));
				Vector3 res2 = matrix.MultiplyPoint(new Vector3(1, 0, 0));
				
				arr[i] = new Vector2(res1.x, res1.y);
				arr[vertices.Length-1-i] = new Vector2(res2.x, res2.y);
			}
			leftU = !leftU;
		}
		
		objMesh.uv = arr;
		
		go.AddComponent(typeof(MeshRenderer));
		MeshFilter filter = go.AddComponent(typeof(MeshFilter)) as MeshFilter;
		filter.mesh = objMesh;

		go.renderer.receiveShadows = false;
		go.renderer.castShadows = false;
		
		// An unknown edge name falls back to the default edge material.
		Material tmpMat = (Material)Resources.Load(GlobalVar.EDGE_TEXTURES_PATH+effectName, typeof(Material));
		if (tmpMat !=null) go.renderer.material = tmpMat;
		else {
			go.renderer.material = (Material)Resources.Load(GlobalVar.EDGE_TEXTURES_PATH+GlobalVar.DEFAULT_EDGE_MATERIAL, typeof(Material));
		}
		
    }
	
	// layers to make magic :)
	void CreateLayer(float x, float y, bool front) {
		
		// z depends on creation order: a back layer goes to count+1 and a front layer to -count.
		// Example: a front layer created first gets z 0, and a back layer created second gets z 2.
		int layerlen = globalLayers.Count;
		
		GameObject layer = new GameObject("layer"+layerlen);
		layer.transform.parent = subLevel[4].transform;
		
		if (!front)
			layer.transform.position = new Vector3(x, y, layerlen+1);
		else
			layer.transform.position = new Vector3(x, y, -layerlen);
		
		globalLayers.Add(layer);
	}
	
	// set level start
	void setStart(Vector3 pos) { 
		// Start and finish are raised by 0.25 and parented to this object rather than to a
		// subLevel.
		pos.y = pos.y+0.25f;
		GameObject go = Instantiate(StartFinishOtherObjects[0], pos, StartFinishOtherObjects[0].transform.rotation) as GameObject;
		go.transform.parent = gameObject.transform;
	}
	
	void setFinish(Vector3 pos) {
		pos.y = pos.y+0.25f;
		GameObject go = Instantiate(StartFinishOtherObjects[1], pos, StartFinishOtherObjects[1].transform.rotation) as GameObject;
		go.transform.parent = gameObject.transform;
	}
	
	void setStrawberry(Vector3 pos) {
		
		// Pickups and hazards are pulled to z -0.4, in front of the blocks; each strawberry adds
		// to the count that LoadLevel reports.
		pos.z = -0.4f;
		GameObject go = Instantiate(StartFinishOtherObjects[2], pos, StartFinishOtherObjects[2].transform.rotation) as GameObject;
		go.transform.parent = subLevel[2].transform;
		straws ++;
	}

	void setSecret(Vector3 pos) {
		
		pos.z = -0.4f;
		GameObject go = Instantiate(StartFinishOtherObjects[5], pos, StartFinishOtherObjects[5].transform.rotation) as GameObject;
		go.transform.parent = subLevel[2].transform;
		secrets ++;
	}
	
	void setWrecker(Vector3 pos) {
		
		pos.z = -0.4f;
		GameObject go = Instantiate(StartFinishOtherObjects[3], pos, StartFinishOtherObjects[3].transform.rotation) as GameObject;
		go.transform.parent = subLevel[2].transform;
	}
	
	void setCheckpoint(Vector3 pos, float angle) {
		
		pos.z = -0.4f;
		// The checkpoint is turned by angle degrees about z instead of using the prefab's
		// rotation.
		Quaternion rot = Quaternion.Euler(0, 0, angle);
		GameObject go = Instantiate(StartFinishOtherObjects[4], pos, rot) as GameObject;
		go.transform.parent = subLevel[2].transform;
	}
	
	void setTree(Vector3 pos) {
		// The int overload of Range excludes its maximum, so every index into trees can be picked;
		// trees must not be empty.
		int ind = UnityEngine.Random.Range(0, trees.Length);
		pos.z = -pos.z;
		GameObject go = Instantiate(trees[ind], pos, trees[ind].transform.rotation) as GameObject;
		go.transform.parent = subLevel[2].transform;
	}
	
	void setLimits(float left, float right, float top, float bottom) { // level limits
		
		// Each controller that is set receives the limits for its camera, so both may be notified.
		if (gameController != null)
			gameController.setLimitsToCam(left, right, top, bottom);
		if (splitGameController != null) 
			splitGameController.setLimitsToCam(left, right, top, bottom);
		
		// Four quads, each borderSize thick, surround the rectangle, with top expected above
		// bottom; the side walls extend past top and bottom, so they overlap the top and bottom
		// walls at the corners. Example: left 0, right 10, top 8 and bottom 0 give a left wall
		// from x -5 to 0 and y -5 to 13.
		Vector2[] leftWall = new Vector2[4];
		leftWall[0] = new Vector2(left - borderSize, top + borderSize);
		leftWall[1] = new Vector2(left, top + borderSize);
		leftWall[2] = new Vector2(left, bottom - borderSize);
		leftWall[3] = new Vector2(left - borderSize, bottom - borderSize);
				
		Vector2[] rightWall = new Vector2[4];
		rightWall[0] = new Vector2(right, top + borderSize);
		rightWall[1] = new Vector2(right + borderSize, top + borderSize);
		rightWall[2] = new Vector2(right + borderSize, bottom - borderSize);
		rightWall[3] = new Vector2(right, bottom - borderSize);
				
		Vector2[] topWall = new Vector2[4];
		topWall[0] = new Vector2(left - borderSize, top + borderSize);
		topWall[1] = new Vector2(right + borderSize, top + borderSize);
		topWall[2] = new Vector2(right + borderSize, top);
		topWall[3] = new Vector2(left - borderSize, top);
				
		Vector2[] bottomWall = new Vector2[4];
		bottomWall[0] = new Vector2(left - borderSize, bottom);
		bottomWall[1] = new Vector2(right + borderSize, bottom);
		bottomWall[2] = new Vector2(right + borderSize, bottom - borderSize);
		bottomWall[3] = new Vector2(left - borderSize, bottom - borderSize);
				
		if (borderTexture == null) borderTexture = GlobalVar.DEFAULT_MATERIAL;
		
		// CreateObject replaces the z of -0.08 with its random foreground depth; as foreground
		// blocks, the walls get ground colliders but no Rigidbody.
		CreateObject(new Vector3(0,0,-0.08f), leftWall, false, false, false, 0, borderTexture, false);
		CreateObject(new Vector3(0,0,-0.08f), rightWall, false, false, false, 0, borderTexture, false);
		CreateObject(new Vector3(0,0,-0.08f), topWall, false, false, false, 0, borderTexture, false);
		CreateObject(new Vector3(0,0,-0.08f), bottomWall, false, false, false, 0, borderTexture, false);
				
	}
		
	void setSky(string skyName) {
				
		// Null selects the sky1 material name; sky materials are looked up in the block texture
		// folder and tiled 40 times each way.
		if (skyName == null) skyName = "sky1";
		
		Material tmpMat = (Material)Resources.Load(GlobalVar.BLOCK_TEXTURES_PATH+skyName, typeof(Material));
		customSkyRenderer.renderer.material = tmpMat;
		customSkyRenderer.renderer.material.mainTextureScale = new Vector2(40, 40);
		
		// The sky object is switched on only after its material is set.
		skyGameObject.SetActive(true);
	}
	
}
