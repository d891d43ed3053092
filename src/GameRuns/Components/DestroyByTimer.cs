using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Уничтожает свой объект через timer секунд.
    /// </summary>
    public class DestroyByTimer : MonoBehaviour
    {
        public float timer = 1f;

        private void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
