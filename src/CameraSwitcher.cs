using UnityEngine;

/// <summary>
/// Sits on the main camera. While auto-change is on, it moves the camera from one shot point to the
/// next every _interval seconds, wrapping after the last.
/// </summary>
public class CameraSwitcher : MonoBehaviour {
		public Transform[] _points;
		public float _interval = 5f;
		private bool _auto_change;
		private int _current_point;
		private float _time_add;

		void Update () {
				if (!_auto_change || _points == null || _points.Length == 0) {
						return;
				}
				_time_add += Time.deltaTime;
				if (_time_add >= _interval) {
						_time_add = 0;
						_current_point = (_current_point + 1) % _points.Length;
						transform.position = _points [_current_point].position;
						transform.rotation = _points [_current_point].rotation;
				}
		}

		public void StartAutoChange () {
				_auto_change = true;
				_time_add = 0;
		}

		public void StopAutoChange () {
				_auto_change = false;
		}
}
