// Stand-in for the game server: takes each request NetManage sends, prints it, keeps it in Requests, and answers with an empty reply of the same number. No game rules.
using System;
using System.Collections.Generic;

public static class GameServer
{
	public class Request
	{
		public string Id;
		public object[] Fields;
	}

	public static readonly List<Request> Requests = new List<Request>();

	public static void Send(int main, int sub, object[] fields, Action<int, int> reply)
	{
		Request request = new Request { Id = string.Format("{0:000}-{1:000}", main, sub), Fields = fields };
		Requests.Add(request);
		Console.WriteLine(string.Format("Request {0} ({1})", request.Id, string.Join(", ", fields)));
		reply(main, sub);
	}
}
