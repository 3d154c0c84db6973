// Stand-in for the game's money server, the one MoneyManager.RequireForMoney asks at
// http://127.0.0.1:3000/money (Const.WEB_SERVICE) whether a player at or above the money line
// (AppStatic.moneyWebLine) may still get cash balls. What the real server weighs is not known, so
// this one answers from the single setting it is given, `allow` (may cash balls drop now?):
// GET /money -> 200 "true" or "false"; any other path -> 404. It counts the /money requests.
// Whoever needs it starts it and stops it: using (var s = new MoneyServer(allow: true)) { ... }
using System;
using System.Net;
using System.Text;
using System.Threading;

public sealed class MoneyServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public volatile bool allow;
	int requests;
	public int Requests => requests;

	public MoneyServer(bool allow)
	{
		this.allow = allow;
		listener.Prefixes.Add("http://127.0.0.1:3000/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch (Exception) { return; }
			bool money = c.Request.Url.AbsolutePath == "/money";
			if (money) Interlocked.Increment(ref requests);
			byte[] body = Encoding.UTF8.GetBytes(money ? (allow ? "true" : "false") : "not found");
			c.Response.StatusCode = money ? 200 : 404;
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }
}
