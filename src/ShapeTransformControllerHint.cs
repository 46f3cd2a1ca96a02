/*
 * Hint for one handle. The hint-show event reveals hintObject and starts a watcher matching the
 * handle's type, which samples the shape once per fixed update. When the shape reaches or passes
 * the required scale, rotation or position, the watcher destroys the handle and snaps the shape to
 * the exact value. NumberOfIncompleteHints rises and falls with this component's enable and
 * disable across all instances.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;

public class ShapeTransformControllerHint : MonoBehaviour
{
    public static int NumberOfIncompleteHints = 0;

    public Vector2 requiredPos;
    public float requiredScale;
    public float requiredRotation;
    public ShapeTransformController shapeTransformController;
    public GameObject hintObject;

    public Transform hintArrowContainer;
    public Transform hintArrow;

    void OnEnable()
    {
        DalEvent<Hint.EventShow>.Register(OnHintShow);
        NumberOfIncompleteHints++;
    }

    void OnDisable()
    {
        DalEvent<Hint.EventShow>.Unregister(OnHintShow);
        NumberOfIncompleteHints--;
    }

    void OnHintShow()
    {
        hintObject.SetActive(true);

        switch (shapeTransformController.type)
        {
            case ShapeTransformController.Type.Rotate:
                StartCoroutine(ShowRotateHint());
                break;
            case ShapeTransformController.Type.Scale:
                StartCoroutine(ShowScaleHint());
                break;
            case ShapeTransformController.Type.Translate:
                StartCoroutine(ShowTranslateHint());
                break;
        }

    }

    IEnumerator ShowScaleHint()
    {
        var wait = new WaitForFixedUpdate();
        // The scale at show time is the first reference, and one fixed step passes before the
        // first comparison.
        var oldScale = shapeTransformController.shapeTransform.localScale.x;
        yield return wait;

        while (true)
        {
            // get current shape scale
            var currentScale = shapeTransformController.shapeTransform.
                transform.localScale.x;

            // The sign of the first difference is the direction of motion, the second which side
            // of the target the shape is on.
            var currentScaleDir = currentScale - oldScale;
            var requiredScaleDir = currentScale - requiredScale;

            var currentScaleDif = Mathf.Abs(currentScale - requiredScale);
            var oldScaleDif = Mathf.Abs(oldScale - requiredScale);
            
            // Completes once the shape moves away from the target and the gap grows. With
            // requiredScale 2, a step from 2.01 to 2.03 has both differences positive and the gap
            // rising from 0.01 to 0.03.
            if ((DalMath.AreSignsSame(currentScaleDir, requiredScaleDir))
                && currentScaleDif > oldScaleDif)
            {
                // Destroying the handle ends user control, and the shape is set to the exact
                // required scale.
                Destroy(shapeTransformController.gameObject);
                shapeTransformController.shapeTransform.localScale =
                    new Vector3(requiredScale, requiredScale, 1);
                yield break;
            }

            oldScale = currentScale;
            yield return wait;
        }
    }

    IEnumerator ShowRotateHint()
    {
        var wait = new WaitForFixedUpdate();

        // get complete hint vector
        var reqVector = (Vector2)(Quaternion.Euler(0, 0, requiredRotation) * Vector3.up);

        // get current shape up vector
        var oldVector = (Vector2)(Quaternion.Euler(0f, 0f,
                shapeTransformController.shapeTransform.rotation.eulerAngles.z)
            * Vector3.up);

        yield return wait;

        while (true)
        {
            // get current shape rotation eulerAngle
            var currentVec = (Vector2)(Quaternion.Euler(0f, 0f,
                shapeTransformController.shapeTransform.rotation.eulerAngles.z) 
                * Vector3.up);

            // Both angles are measured from the previous sample: one to the target, one to the
            // current up vector. Crossing the target this step makes the swept angle the larger.
            var remainingAngle = DalMath.ClockwiseAngle(reqVector, oldVector);
            var sweptAngle = DalMath.ClockwiseAngle(currentVec, oldVector);

            // if required is behind current, it's complete
            if (sweptAngle > remainingAngle)
            {
                Destroy(shapeTransformController.gameObject);
                shapeTransformController.shapeTransform.rotation =
                    Quaternion.Euler(0, 0, requiredRotation);
                yield break;
            }

            // update rotation info.
            oldVector = currentVec;
            yield return wait;
        }
    }

    IEnumerator ShowTranslateHint()
    {

        var up = Vector2.up;
        // Move the required point to parents local space
        if (transform.parent != null)
        {
            var m = transform.parent.worldToLocalMatrix;
            // requiredPos is taken as world space and rewritten into the parent's local space,
            // with up mapped the same way, so the arrow angle below is measured in one frame.
            requiredPos = m.MultiplyPoint(requiredPos);
            up = m.MultiplyVector(Vector3.up);
            Debug.Log("Up: " + up);
        }

        var wait = new WaitForFixedUpdate();

        hintArrowContainer.gameObject.SetActive(true);

        var localPos = (Vector2)hintArrow.localPosition;
        // The arrow bobs 0.25 local units along its container's up. Timing uses fixedDeltaTime,
        // since the loop runs once per fixed update.
        var arrowOffsetInter = new DalInterpolationV2(
            localPos,
            localPos + Vector2.up * 0.25f,
            DalEasing.SmoothStart2Stop2);

        float timer = 0;
        // The handle must reach target for the shape, kept at the same offset, to land on
        // requiredPos. Both are measured in the parent's local space, as requiredPos is.
        var controllerToShape = (Vector2)shapeTransformController.shapeTransform.localPosition - (Vector2)transform.localPosition;
        var target = requiredPos - controllerToShape;
        while (true)
        {
            var toTarget = target - (Vector2)transform.localPosition;
            // SignedAngle from up to toTarget gives the z rotation that points the container at
            // the target. A target straight to the left gives 90°.
            hintArrowContainer.rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(up, toTarget));
            hintArrow.localPosition = arrowOffsetInter.InterpolatePingPong(timer);
            timer += Time.fixedDeltaTime;

            // Within 0.25 units the handle counts as arrived. The handle is removed and the shape
            // is snapped onto requiredPos.
            if (toTarget.magnitude < .25f)
            {
                Destroy(shapeTransformController.gameObject);
                shapeTransformController.shapeTransform.localPosition = requiredPos;
                yield break;
            }
            yield return wait;
        }

    }
}
