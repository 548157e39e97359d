/*
 * Tests that kEvents, installed as the static k.events service, turns a data-load-error call into
 * an OnDataLoadError message carrying its arguments, either sent to the registered object or
 * broadcast to its children.
 */
using UnityEngine;
using Xunit;

public class kEventsTests {
	public class Recorder : MonoBehaviour {
		public object[] payload;
		public int calls;
		/// <summary>
		/// Keeps the delivered argument array and counts deliveries, so a duplicate delivery would
		/// show.
		/// </summary>
		public void OnDataLoadError(object[] @params) { payload = @params; calls++; }
	}

	[Fact]
	public void DeliversTheMessageAndItsPayloadToARegisteredReceiver() {
		var service = new GameObject("events");
		var receiver = new GameObject("receiver");
		try {
			k.events = service.AddComponent<kEvents>();
			var recorder = receiver.AddComponent<Recorder>();
			k.events.AddToReceivers(receiver, MessageSendingMethod.Send, false);
			// The same receiver is registered twice, yet exactly one delivery is asserted below.
			k.events.AddToReceivers(receiver, MessageSendingMethod.Send, false);

			k.events.DoDataLoadError("dbinit.json", "404");

			Assert.Equal(1, recorder.calls);
			Assert.Equal(new object[] { "dbinit.json", "404" }, recorder.payload);
		} finally {
			// Clearing the static service keeps later tests from reaching the destroyed component.
			k.events = null;
			Object.DestroyImmediate(service);
			Object.DestroyImmediate(receiver);
		}
	}

	[Fact]
	public void BroadcastReachesTheChildrenOfTheReceiver() {
		var service = new GameObject("events");
		var receiver = new GameObject("receiver");
		var child = new GameObject("child");
		child.transform.parent = receiver.transform;
		try {
			k.events = service.AddComponent<kEvents>();
			var recorder = child.AddComponent<Recorder>();
			k.events.AddToReceivers(receiver, MessageSendingMethod.Broadcast, false);

			k.events.DoDataLoadError("dbinit.json");

			Assert.Equal(new object[] { "dbinit.json" }, recorder.payload);
		} finally {
			k.events = null;
			Object.DestroyImmediate(service);
			// Destroying the receiver also destroys its child.
			Object.DestroyImmediate(receiver);
		}
	}
}
