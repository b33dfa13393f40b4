/*
 * Moves the object one grid cell at a time from the Horizontal/Vertical axes, with Start running
 * as a coroutine: it idles until GetAxes reports input, turns to face it, interpolates to the next
 * cell, then repeats.
 */
using UnityEngine;
using System.Collections;

public class GridMove : MonoBehaviour
{
    public float walkSpeed = 1;
    public float runSpeed = 2;
    public int gridSize = 1;
    public Orientation gridOrientation = Orientation.Horizontal;
    public bool allowDiagonals = false;
    public bool correctDiagonalSpeed = true;

    Vector2 input = Vector2.zero;

    public IEnumerator Start()
    {
        Transform myTransform = transform;
        Vector3 startPosition, endPosition;
        float t;
        float factor = 0;
        float moveSpeed = walkSpeed;

        while (true)
        {
            while (input == Vector2.zero)
            {
                GetAxes();
                factor = 0;
                yield return null;
            }

            // Facing uses the raw axes rather than the filtered input, so it can point diagonally
            // while the step runs along one axis.
            transform.forward = Vector3.Normalize(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));

            startPosition = myTransform.position;

            // The target is the position rounded to whole units plus one step per axis; e.g.
            // (2.4,0,3.6) with input (0.5,0) and gridSize 1 gives (3,0,4).
            if (gridOrientation == Orientation.Horizontal)
                endPosition = new Vector3(Mathf.Round(myTransform.position.x), 0, Mathf.Round(myTransform.position.z)) + new Vector3(System.Math.Sign(input.x) * gridSize, 0f, System.Math.Sign(input.y) * gridSize);
            else
                endPosition = new Vector3(Mathf.Round(myTransform.position.x), Mathf.Round(myTransform.position.y), 0f) + new Vector3(System.Math.Sign(input.x) * gridSize, System.Math.Sign(input.y) * gridSize, 0f);
			
            t = factor;
            while (t < 1f)
            {
                // Each step takes gridSize/moveSpeed seconds; diagonal steps are scaled by about
                // 1/√2 to match straight-line speed.
                t += Time.deltaTime * (moveSpeed / gridSize) * (correctDiagonalSpeed && input.x != 0 && input.y != 0 ? .7071f : 1f);
                myTransform.position = Vector3.Lerp(startPosition, endPosition, t);
                yield return null;
            }

            // Overshoot carries into the next step, e.g. t = 1.03 starts it at 0.03; idle frames
            // reset it to 0.
            factor = t - 1f;

            GetAxes();
        }
    }

    public void GetAxes()
    {
        input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        if (allowDiagonals) return;

        if (Mathf.Abs(input.x) > Mathf.Abs(input.y))
            input.y = 0;
        else
            input.x = 0;
    }
}
