/*
 * Switches off emission on every child particle system when the object starts, then destroys the
 * object once the time since level load passes destroy_time.
 */
using UnityEngine;

public class EffChildDestroyer : MonoBehaviour {

    [HideInInspector] public float destroy_time = 0.0f;

    void Start() {
        ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem each in particles) {
            each.enableEmission = false;
        }
    }

    void Update() {
        // 일정 시간이 지나면 사라진다.
        if (destroy_time < Time.timeSinceLevelLoad) {
            Destroy(gameObject);
        }
    }
}
