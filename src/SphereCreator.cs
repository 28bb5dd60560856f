/*
 * Builds a planar graph from a triangulation and country outlines read from SVG paths, traces its
 * faces, and writes vertices, edges and faces to a text file. Start runs the steps in an order
 * that the shared fields depend on. readBlenderData fills vertices, edges and triangles.
 * readSvgData appends contour points after them, with ring edges and link edges to the triangle
 * holding each point. checkPotentialEdges filters these into finalEdges. addFaces walks the edges
 * around each vertex in angle order. writeOutputData turns positions into spherical angles.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class SphereCreator : MonoBehaviour {

	//Iso sphere data
	List<GameVertex> vertices = new List<GameVertex>();
	/// <summary>
	/// Vertex index pairs read from the input; an original edge goes into finalEdges only when it
	/// crosses no contour segment.
	/// </summary>
	Set<Tuple<int, int>> originalEdges = new Set<Tuple<int, int>>();

	Set<Tuple<int, int>> contourEdges = new Set<Tuple<int, int>>();
	Set<Tuple<int, int>> linkEdges = new Set<Tuple<int, int>>();
	List<Tuple<int, int>> finalEdges = new List<Tuple<int, int>>();
	Set<List<int>> finalFaces = new Set<List<int>>();
	/// <summary>
	/// For each vertex, its incident edges as (index into finalEdges, angle of the outgoing
	/// direction to the x axis), sorted by angle ascending.
	/// </summary>
	List<List<Tuple<int, float>>> edgesFromVertices = new List<List<Tuple<int, float>>>();
	/// <summary>
	/// triangles, trianglePoints and insideTriangles are parallel lists: entry j of each is the
	/// same input triangle, held as a contour, as its three vertex indices, and as the indices of
	/// the contour points found inside it.
	/// </summary>
	List<Contour> triangles = new List<Contour>();
	List<Triple<int, int, int>> trianglePoints = new List<Triple<int, int, int>>();
	List<List<int>> insideTriangles = new List<List<int>>();
	Set<Contour> contours = new Set<Contour>();

	int lastOriginalVertex = 0;

	/// <summary>
	/// Edges whose side has already been traced into a face: rightDone for travel from the first
	/// vertex to the second, leftDone for the reverse.
	/// </summary>
	Set<int> rightDone = new Set<int>();
	Set<int> leftDone = new Set<int>();

	void Start() {
		int imgHeight = 7200;
		int imgWidth = imgHeight / 2;
		readBlenderData (imgWidth, imgHeight);
		readSvgData (imgWidth, imgHeight);
		checkPotentialEdges ();
		addFaces ();
		writeOutputData (imgWidth, imgHeight);
	}


	/// <summary>
	/// Lines starting with # switch sections: vertex lines "x y", then edge lines, then triangle
	/// lines. Triangles look up vertices by index, so the vertex section must come first.
	/// </summary>
	void readBlenderData(int width, int height) {
		string[] lines = File.ReadAllLines ("D:\\blenderData.txt");
		int section = 0;
		for (int i = 0; i < lines.Length; i++) {
			string[] parsedLine = lines [i].Split (' ');
			if (parsedLine [0] == "#") {
				section++;
				continue;
			}
			if (section == 0) {
				float x = float.Parse (parsedLine [0], CultureInfo.InvariantCulture);
				float y = float.Parse (parsedLine [1], CultureInfo.InvariantCulture);
				vertices.Add (new GameVertex (x * width, y * height));
			} else if (section == 1) {
				int v1 = int.Parse (parsedLine [0]);
				int v2 = int.Parse (parsedLine [1]);
				originalEdges.add (new Tuple<int, int> (v1, v2));
			} else if (section == 2) {
				int v1 = int.Parse (parsedLine [0]);
				int v2 = int.Parse (parsedLine [1]);
				int v3 = int.Parse (parsedLine [2]);
				trianglePoints.Add (new Triple<int, int, int> (v1, v2, v3));
				triangles.Add (new Contour (new Triangle (vertices [v1], vertices [v2], vertices [v3])));
				insideTriangles.Add (new List<int> ());
			}
		}
		lastOriginalVertex = vertices.Count - 1;
	}

	//Insert the contours of the countries
	void readSvgData(int width, int height) {
		string[] lines = File.ReadAllLines ("Assets/Resources/Sphere/heightVectorSample.svg");

		for (int i = 0; i < lines.Length; i++) {
			// Path data lines start with seven spaces and a d. The Substring call drops that
			// prefix up to and including the opening quote (10 characters), and also the closing
			// quote.
			if (!lines [i].StartsWith ("       d")) {
				continue;
			}
			string input = lines [i];
			input = input.Substring (10, input.Length - 10 - 1);
			parsePath (width, height, input);
		}
	}

	/// <summary>
	/// Splits on commas and spaces. Moves and lines read one x y pair; curves skip two control
	/// pairs and keep only the end point. Lowercase commands add to the previous point, and numbers
	/// with no letter before them repeat the last command. For example, "m 10,20 5,5" gives points
	/// (10,20) and (15,25).
	/// </summary>
	void parsePath(int width, int height, string pathCommand) {
		string[] splitted = pathCommand.Split (new char[] {',', ' '});
		Tuple<float, float> previousPoint = new Tuple<float, float> (0, 0);
		List<Tuple<float, float>> contourPointList = new List<Tuple<float, float>> ();
		string currentCommand = null;
		bool afterCommand = true;
		for (int i = 0; i < splitted.Length; i++) {
			if (Regex.IsMatch (splitted[i], @"^[a-zA-Z]+$"))
			{
				currentCommand = splitted [i];
				// Skips past the command letter, so the number after it is read as the first
				// value; z has no value, so the next command letter is read at once.
				if (currentCommand != "z" && currentCommand != "Z")
					i++;
				afterCommand = true;
			}
			else
			{
				afterCommand = false;
			}

			if (currentCommand == "m" || currentCommand == "M" || currentCommand == "l" || currentCommand == "L") {
				Debug.Assert(!afterCommand || i == 1 || currentCommand == "l" || currentCommand == "L");
				float firstX = float.Parse (splitted [i], CultureInfo.InvariantCulture);
				i++;
				float firstY = float.Parse (splitted [i], CultureInfo.InvariantCulture);
				if (currentCommand == "m" || currentCommand == "l") {
					previousPoint = new Tuple<float, float> (previousPoint._1 + firstX, previousPoint._2 + firstY);
				} else {
					previousPoint = new Tuple<float, float> (firstX, firstY);
				}
				contourPointList.Add (previousPoint);
			} else if (currentCommand == "c" || currentCommand == "C") {
				i++; //skip the two control points
				i++;
				i++;
				i++;
				float lastX = float.Parse (splitted [i], CultureInfo.InvariantCulture);
				i++;
				float lastY = float.Parse (splitted [i], CultureInfo.InvariantCulture);

				if (currentCommand == "c") {
					previousPoint = new Tuple<float, float> (previousPoint._1 + lastX, previousPoint._2 + lastY);
				} else {
					previousPoint = new Tuple<float, float> (lastX, lastY);
				}

				contourPointList.Add (previousPoint);

			} else if (currentCommand == "z" || currentCommand == "Z") {
				continue;
			} else {
				Debug.Assert (false);
			}
		}

		// All points of the path, across subpaths, form one closed ring. Indices start at
		// vertices.Count because the points are appended below; 3 points after 100 vertices give
		// edges 100–101, 101–102 and 102–100.
		for (int i = 0; i < contourPointList.Count; i++) {
			contourEdges.add(new Tuple<int, int>(vertices.Count + i, vertices.Count + (i+1) % contourPointList.Count));
		}

		ContourBuilder contourBuilder = new ContourBuilder ();
		for (int i = 0; i < contourPointList.Count; i++) {
			GameVertex vertex = new GameVertex (contourPointList [i]._1, contourPointList [i]._2);
			vertices.Add (vertex);
			contourBuilder.addVertex (vertex);
			// A point links to the three corners of the first triangle in list order that contains
			// it. A point inside no triangle gets no link edges.
			for (int j = 0; j < triangles.Count; j++) {
				if (triangles [j].isPointInside (vertex)) {
					insideTriangles [j].Add (vertices.Count - 1);
					linkEdges.add (new Tuple<int, int> (vertices.Count - 1, trianglePoints [j]._1));
					linkEdges.add (new Tuple<int, int> (vertices.Count - 1, trianglePoints [j]._2));
					linkEdges.add (new Tuple<int, int> (vertices.Count - 1, trianglePoints [j]._3));
					break;
				}
			}
		}
		contours.add (contourBuilder.build ());
	}

	//Check if we have to include an edge
	void checkPotentialEdges() {
		// The status file is overwritten with "start" here, then with percentages in addFaces,
		// then with "done" at the end.
		File.WriteAllText ("D:\\status.txt", "start");

		Set<Segment> segmentsOfContours = new Set<Segment> ();
		Set<Segment> goodSeg = new Set<Segment> ();

		foreach (Contour contour in contours) {
			segmentsOfContours.addRange (contour.getSegments ());
			goodSeg.addRange (contour.getSegments ());
		}

		finalEdges.AddRange (contourEdges);
		foreach (Tuple<int,int> linkEdge in linkEdges) {
			Segment seg = new Segment (vertices [linkEdge._1], vertices [linkEdge._2]);
			bool isOk = true;
			foreach (Segment segment in goodSeg) {
				if (segment.intersect (seg) && segment.getFirstPoint () != vertices [linkEdge._1] &&
				    segment.getSecondPoint () != vertices [linkEdge._1] &&
				    segment.getFirstPoint () != vertices [linkEdge._2] && segment.getSecondPoint () != vertices [linkEdge._2]) {
					isOk = false;
					break;
				}
			}
			if (isOk) {
				finalEdges.Add (linkEdge);
				goodSeg.add (seg);
			}
		}
		foreach (Tuple<int,int> originalEdge in originalEdges) {
			Segment seg = new Segment (vertices [originalEdge._1], vertices [originalEdge._2]);
			bool isOk = true;
			foreach (Segment segment in segmentsOfContours) {
				if (segment.intersect (seg)) {
					isOk = false;
					break;
				}
			}
			if (isOk) {
				finalEdges.Add (originalEdge);
				goodSeg.add (seg);
			}
		}

	}

	void addFaces() {
		
		for (int i = 0; i < vertices.Count; i++) {
			edgesFromVertices.Add (new List<Tuple<int, float>> ());
		}

		for(int i = 0 ; i < finalEdges.Count ; i++)
		{
			Tuple<int, int> edge = finalEdges [i];
			// Each edge is listed at both of its ends, with the direction leaving that end, so
			// each vertex's list orders its edges by angle.
			Vector v = (vertices [edge._2] - vertices [edge._1]).normalized ();
			Vector a = (vertices [edge._1] - vertices [edge._2]).normalized ();

			insertEdgeInVertex (i, v, edge._1);
			insertEdgeInVertex (i, a, edge._2);

		}
			
		for (int i = 0; i < finalEdges.Count; i++) {
			if (i % 500 == 0) {
				string percentageString = 100 * i / finalEdges.Count + " " + "%";
				File.WriteAllText ("D:\\status.txt", percentageString);
			}
			addEdgeFace (i, 0);
			addEdgeFace (i, 1);
		}
		File.WriteAllText ("D:\\status.txt", "done");
	}

	void insertEdgeInVertex(int edgeIdx, Vector vec, int vertexIdx) {
		Vector xAxis = new Vector (1, 0, 0);
		float angle = vec.angle (xAxis);

		int faceIt = 0;
		for (faceIt = 0; faceIt < edgesFromVertices [vertexIdx].Count; faceIt++) {
			// Inserting before the first larger angle keeps the list ascending; an equal angle
			// goes after the existing ones.
			if(edgesFromVertices[vertexIdx][faceIt]._2 > angle) {
				break;
			}
		}
		edgesFromVertices [vertexIdx].Insert (faceIt, new Tuple<int, float> (edgeIdx, angle));
	}

	/// <summary>
	/// Traces one face. Direction 0 means arriving at the edge's second vertex; direction 1 means
	/// arriving at its first. At that vertex the next edge in angle order is taken, wrapping round
	/// (position 2 of 3 goes to 0), and the direction is set so travel leaves along that edge.
	/// Marking each side done means every side is traced once. A face that visits any vertex twice
	/// is dropped.
	/// </summary>
	void addEdgeFace(int edgeIdx, int direction) {
		if (direction == 0 && rightDone.contains (edgeIdx))
			return;
		if (direction == 1 && leftDone.contains (edgeIdx))
			return;
		
		List<int> faceToAdd = new List<int> ();
		int currentEdge = edgeIdx;

		do {
			if (direction == 0) {
				assert (!rightDone.contains (currentEdge));
				rightDone.add (currentEdge);
			} else {
				assert (!leftDone.contains (currentEdge));
				leftDone.add (currentEdge);
			}
			int edgeVertex = direction == 0 ? finalEdges [currentEdge]._2 : finalEdges [currentEdge]._1;
			int newEdge = edgesFromVertices [edgeVertex].FindIndex (t => t._1 == currentEdge) + 1;
			newEdge %= edgesFromVertices [edgeVertex].Count;
			newEdge = edgesFromVertices [edgeVertex] [newEdge]._1;
			if (edgeVertex == finalEdges [newEdge]._1) {
				direction = 0;
			} else {
				direction = 1;
			}
			currentEdge = newEdge;
			
			faceToAdd.Add (edgeVertex);
		} while(currentEdge != edgeIdx);
		foreach (int vertexId in faceToAdd) {
			if (faceToAdd.FindAll (id => id == vertexId).Count > 1)
				return;
		}
		finalFaces.add (faceToAdd);
	}

	void writeOutputData(int width, int height) {
		string str = "";
		foreach(GameVertex v in vertices) {
			// φ spans 0 to 2π across the width and θ spans 0 to π down the height; for example, x
			// = 1800 of 3600 gives φ = π.
			float phi = v.x() / width * 2 * Mathf.PI;
			float theta = v.y() / height * Mathf.PI;
			str += phi.ToString (CultureInfo.InvariantCulture) + " " + theta.ToString (CultureInfo.InvariantCulture) + "\n";
		}
		// Sections are separated by # lines, as in the input file: vertices, then edges, then one
		// line of vertex indices per face.
		str += "#\n";
		foreach(Tuple<int, int> e in finalEdges) {
			str += e._1 + " " + e._2 + "\n";
		}
		str += "#\n";
		foreach (List<int> face in finalFaces) {
			foreach(int i in face) {
				str += i + " ";
			}
			str += "\n";
		}

		File.WriteAllText ("D:\\outputData.txt", str);
	}

	void assert(bool b) {
		if (!b) {
			Debug.Assert (false);
			Application.Quit ();
			//Just to kill the application
			int a = 0;
			int b2 = 0;
			int c = a / b2;
		}
	}
}
