/*
 * Draws a wire with a LineRenderer on this object and can lay cable channel prefabs under it.
 * SetEndPoints draws a straight two-point line at height 0.1, while DrawLineToGate follows the
 * L-shaped three-point path from CalculatePath and places one straight channel per leg. Each
 * drawing call makes a fresh Unlit/Color material that ChangeColor and the pulse in Update later
 * tint, so a drawing call must come first. Pulse makes Update swing the green channel between 0.5
 * and 1.
 */
using UnityEngine;
using System.Collections.Generic;
using RecyclingIsMurder;

namespace RecyclingIsMurder
{
    public class Wire : MonoBehaviour
    {
        public Material lineMaterial;
        LineRenderer lineRenderer;
        Material whiteDiffuse;
        Shader defaultShader;

        // For testing
        bool pulsate;
        /// <summary>
        /// The pulse colour keeps red and blue at 0.5 and moves green between 0.5 and 1.
        /// </summary>
        Color pulseColor;
        float pulseValue = 0.5f;
        float pulseAdd = 0.75f;

        void Start()
        {
        }

        public void SetEndPoints(Vector3 startPoint, Vector3 endPoint)
        {
            // Both ends keep their x and z and are flattened to y 0.1, so the line lies in one
            // horizontal plane.
            Vector3 start = new Vector3(startPoint.x, 0.1f, startPoint.z);
            Vector3 end = new Vector3(endPoint.x, 0.1f, endPoint.z);

            Debug.Log("Wire: Start: " + start + ", End " + end);

            DrawLine(start, end, Color.red);
        }

        void Update()
        {

            if (pulsate)
            {
                // At 0.75 per second, one sweep from 0.5 to 1 takes about 0.67 s, so a full cycle
                // takes about 1.33 s.
                pulseValue += pulseAdd * Time.deltaTime;

                // At an edge the direction flips and the value is clamped, so a long frame cannot
                // push it out of range; the direction test stops the flip from repeating on the
                // next frame.
                if (pulseValue >= 1.0f && pulseAdd > 0f)
                {
                    pulseAdd = pulseAdd * -1f;
                    pulseValue = 1.0f;
                }
                else if (pulseValue <= 0.5f && pulseAdd < 0f)
                {
                    pulseAdd = pulseAdd * -1f;
                    pulseValue = 0.5f;
                }

                pulseColor = new Color(0.5f, pulseValue, 0.5f);
                // whiteDiffuse is created only by DrawLine or DrawLineToGate.
                whiteDiffuse.color = pulseColor;
            }
        }

		void DrawLine(Vector3 start, Vector3 end, Color color)
		{
			// An existing LineRenderer is reused, so repeated calls redraw the same line.
			lineRenderer = GetComponent<LineRenderer>();
			if (lineRenderer == null)
			{
				lineRenderer = gameObject.AddComponent<LineRenderer>(); 
			}
            Color startColor = Color.red;
            Color endColor = Color.green;

            List<Vector3> wirePoints = new List<Vector3>();
            wirePoints.Add(start);
            wirePoints.Add(end);

            Debug.Log("Wire: Points: " + wirePoints[0] + ", " + wirePoints[1]);

            lineRenderer.SetWidth(0.3f, 0.3f);
            lineRenderer.SetVertexCount(wirePoints.Count);

            // Each call makes a new material and this field then points to it, so ChangeColor and
            // the pulse tint only the newest one.
            defaultShader = Shader.Find("Unlit/Color");
            whiteDiffuse = new Material(defaultShader);
            lineRenderer.material = lineMaterial;
            lineRenderer.material = whiteDiffuse;

            whiteDiffuse.color = color;



            // Draw the path of the line
            for (int i = 0; i < wirePoints.Count; i++)
            {
                Vector3 wireSegment = wirePoints[i];
                lineRenderer.SetPosition(i, wireSegment);
            }
        }

        // Plocka ut punkter för en kabeldragning
        public List<Vector3> CalculatePath(Vector3 startPos, Vector3 endPos)
        {

            // draw a line in x
            Vector3 middle = new Vector3(endPos.x, 0.2f, startPos.z);

            // Add points to list, spline follows the list
            List<Vector3> wirePoints = new List<Vector3>();
            // The corner takes the end's x and the start's z, e.g. start (0,0,0) and end (4,0,3)
            // give a corner at (4,0.2,0), so the path runs first along x and then along z.
            wirePoints.Add(startPos);
            wirePoints.Add(middle);
            wirePoints.Add(endPos);

            return wirePoints;
        }

        public void DrawLineToGate(Vector3 startPos, Vector3 endPos, Color color)
        {
            Color startColor = Color.green;
            Color endColor = Color.green;

            // Plocka ut punkterna på banan den ska gå
            List<Vector3> wirePoints = CalculatePath(startPos, endPos);

            lineRenderer = GetComponent<LineRenderer>();
            if (lineRenderer == null)
            {
                lineRenderer = gameObject.AddComponent<LineRenderer>();
            }

            lineRenderer.SetWidth(0.3f, 0.3f);
            lineRenderer.SetVertexCount(wirePoints.Count);

            defaultShader = Shader.Find("Unlit/Color");
            whiteDiffuse = new Material(defaultShader);
            lineRenderer.material = whiteDiffuse;
            lineRenderer.SetColors(startColor, endColor);
            whiteDiffuse.color = color;

            // Rita linjen
            for (int i = 0; i < wirePoints.Count; i++)
            {
                Vector3 wireSegment = wirePoints[i];
                lineRenderer.SetPosition(i, wireSegment);

                // Each point after the first gets a channel for the leg from the previous point.
                if (i > 0)
                {
                    Vector3 previous = wirePoints[i - 1];

                    // Är vi i ett x-led?
                    if (wireSegment.z == previous.z)
                    {
                        // A leg with equal z runs along x: its channel is centred halfway in x and
                        // rotated 90° so that its local z lies along world x.
                        float halfwayX = (wireSegment.x + previous.x) / 2.0f;
                        Vector3 halfway = new Vector3(halfwayX, 0f, wireSegment.z);

                        // The length is shortened by 1, e.g. a leg from x 0 to 4 gives a z scale
                        // of 3, and a leg shorter than 1 gives a negative scale.
                        float scaleX = Mathf.Abs(wireSegment.x - previous.x) - 1f;
                        Vector3 scale = new Vector3(1f, 1f, scaleX);
                        PlaceCableChannel(halfway, scale, 90f);
                    }
                    else
                    {
                        // Any leg whose z changes is treated as a z leg with no rotation, even if
                        // x changes too; in the example path the leg from z 0 to 3 gets its centre
                        // at z 1.5 and a scale of 2.
                        float halfwayZ = (wireSegment.z + previous.z) / 2.0f;
                        Vector3 halfway = new Vector3(wireSegment.x, 0f, halfwayZ);

                        float scaleZ = Mathf.Abs(wireSegment.z - previous.z) - 1f;
                        Vector3 scale = new Vector3(1f, 1f, scaleZ);
                        PlaceCableChannel(halfway, scale, 0f);
                    }

                }

            }
        }

        // Lägger ut cable channel corners
        void PlaceCableChannelCorner(Vector3 position, float rotation)
        {
            position.y = 0f;
            Instantiate(Resources.Load("Cablechannel_corner_3lines"), position, Quaternion.Euler(0f, rotation, 0f));
        }

        // Lägger ut cable channel
        void PlaceCableChannel(Vector3 position, Vector3 scale, float rotation)
        {
            // Channels are placed at y 0, and the prefab is loaded by name from Resources on every
            // call.
            position.y = 0f;
            GameObject cableChannel;

            // Välj ut en rätt channel
            cableChannel = (GameObject)Instantiate(Resources.Load("Cablechannel_straight_3lines"), position, Quaternion.Euler(0f, rotation, 0f));

            // Placera i scenen med rätt skala
            cableChannel.transform.localScale = scale;
        }

        public void ChangeColor(Color color)
        {
            // Setting a fixed colour also stops the pulse, so Update no longer overwrites it.
            whiteDiffuse.color = color;
            pulsate = false;
        }

        public void Pulse()
        {
            // Pulsing resumes from the last pulseValue and direction rather than from a reset
            // value.
            pulsate = true;
        }
    }
}
