/*
 * Trigger volume that draws bodies in toward its center. Entering bodies on layer 9 or 12 lose all
 * constraints. While they stay, layers 9/12 are pulled at full strength and layers 10/13 at 0.4.
 */
using UnityEngine;

public class GravityField : MonoBehaviour
{
    void OnTriggerEnter(Collider other) {

        if(other.gameObject.layer == 9 || other.gameObject.layer ==12 ) {
            Rigidbody r = other.GetComponent<Rigidbody>();
            r.constraints = RigidbodyConstraints.None;
            return;
        }
    }

    void OnTriggerStay(Collider other) {
        if (other.gameObject.layer == 9 || other.gameObject.layer == 12)
        {
            Rigidbody r = other.GetComponent<Rigidbody>();

            calculateVelocity(r, 1);

            return;
        }

        if(other.gameObject.layer == 10 || other.gameObject.layer == 13) {
            Rigidbody r = other.GetComponent<Rigidbody>();
            calculateVelocity(r, 0.4f);
        }
    }

    void calculateVelocity(Rigidbody rigidbody, float multiplier) {
            // Horizontal offset of the body from the field's center; y is zeroed.
            Vector3 velocity = rigidbody.position - transform.position;
                velocity.y = 0;

            // Lerp clamps m to 0..1, so beyond about 0.173 units (sqrt 0.03) the velocity points
            // fully inward, scaled by 1 + y/0.3 (y = 0.3 doubles it). Near the center it blends
            // toward straight down at speed 5, and the result is scaled by 0.4.
            float distanceRatio = rigidbody.transform.position.y / 0.3f;
            float m = velocity.sqrMagnitude / 0.03f;
            velocity = Vector3.Lerp(Vector3.down * 5, -1 * velocity * (1 +distanceRatio) * multiplier, m);

            rigidbody.velocity = velocity * 0.4f;
    }
}
