/*
 * Lazily created singleton that caches one persisted long under the key universalTime, read on
 * first use and saved on every write.
 */
using UnityEngine;

public class TimeStepController
{
		private static TimeStepController instance;

		public TimeStepController ()
		{
		}

		public static TimeStepController Get {
				get {

						if (instance == null) {
								instance = new TimeStepController ();
						}
						return instance;
				}
		}

		/// <summary>
		/// The value -1 marks the cache as not yet loaded; the stored default is 0.
		/// </summary>
		private long universalTime = -1;

		public long UniversalTime {

				get {

						if (universalTime == -1) {
								universalTime = PlayerPrefsUtils.GetLong ("universalTime", 0);

						}
						return universalTime;
				}
				set {

						universalTime = value;
						// Each assignment saves at once, so the value outlives the session.
						PlayerPrefsUtils.Save ("universalTime", universalTime);
				}
		}
}
