/// <summary>
/// When in the frame a puppet update or wait runs, in this order: FixedUpdate, BEFORE, MIDDLE,
/// simulation, Update, Realtime, unscaledUseThis during Update, then LATE during LateUpdate.
/// Waits in Realtime and unscaledUseThis count every frame; the others count by the puppet's
/// time scale. ANY keeps the phase an update already has.
/// </summary>
public enum UpdatePhase {
	simulation,
	FixedUpdate,
	BEFORE,
	MIDDLE,
	Update,
	Realtime,
	unscaledUseThis,
	LATE,
	ANY
}
