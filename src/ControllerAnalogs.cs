/*
 * Pad sticks and triggers that PadController reads from a ControllerPacket.
 */
public enum ControllerAnalogs {
	LEFTX,
	LEFTY,
	RIGHTX,
	RIGHTY,
	LEFTTRIGGER,
	RIGHTTRIGGER
}
