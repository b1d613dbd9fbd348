/// <summary>
/// Packet kind codes, numbered from 0 in declaration order.
/// </summary>
public enum PacketCode
{
	isServer,
	Message,
	ServerAvailable,
	removePath,
	changePathAndPos,
	changeTarget,
	deployUnit,
	requestMovement,
	requestChangeTarget,
	requestOrder
}
