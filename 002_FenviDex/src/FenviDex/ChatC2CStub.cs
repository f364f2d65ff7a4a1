using Nettention.Proud;



namespace FenviDex

{
	// 클라이언트 용 스텁.

	internal class ChatC2CStub

	{

		/// <summary>
		/// The stub is created together with its owner, ready to attach to a client.
		/// </summary>
		public ChatC2C.Stub stub = new ChatC2C.Stub();

	}

}
