// Stand-in for the game's online leaderboard server (a web script the game's HSController calls over HTTP).
// A small working HTTP server on 127.0.0.1 (a free port unless one is given) that keeps the scores in memory:
//   GET <Url>?action=post&name=<urlencoded>&score=<int>&mode=<int>  stores the score, answers "OK"
//   GET <Url>?action=get&mode=<int>&span=<int>  answers "name~score~name~score..." best first, top 10 of that mode,
//       span 0 = all time, 1 = last 7 days, 2 = last 24 hours (by the Now clock); no scores: an empty body.
// A '~' in a posted name is dropped so that it cannot break the list. Anything else gets 400 (405 for a method
// other than GET). Dispose stops the server.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public sealed class HighScoreServer : IDisposable
{
	const int TopCount = 10;

	sealed class Entry
	{
		public string Name;
		public int Score;
		public int Mode;
		public DateTime Time;
		public long Order;
	}

	readonly int m_RequestedPort;
	readonly object m_Lock = new object();
	readonly List<Entry> m_Entries = new List<Entry>();
	long m_NextOrder;
	HttpListener m_Listener;
	Thread m_Thread;

	public HighScoreServer(int port = 0)
	{
		m_RequestedPort = port;
		Now = () => DateTime.UtcNow;
	}

	// The clock that stamps posted scores and measures the spans (tests may set it).
	public Func<DateTime> Now { get; set; }

	// "http://127.0.0.1:<port>/" once started.
	public string Url { get; private set; }

	public void Start()
	{
		if (m_Listener != null)
			throw new InvalidOperationException("HighScoreServer is already started.");
		for (int attempt = 0; ; attempt++)
		{
			int port = m_RequestedPort != 0 ? m_RequestedPort : FreePort();
			string url = "http://127.0.0.1:" + port + "/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(url);
			try
			{
				listener.Start();
			}
			catch (HttpListenerException)
			{
				listener.Close();
				// A free port found a moment ago may have been taken since: try another one.
				if (m_RequestedPort != 0 || attempt >= 10)
					throw;
				continue;
			}
			m_Listener = listener;
			Url = url;
			break;
		}
		HttpListener started = m_Listener;
		m_Thread = new Thread(() => Serve(started));
		m_Thread.IsBackground = true;
		m_Thread.Name = "HighScoreServer";
		m_Thread.Start();
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	void Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}
			try
			{
				Handle(context);
			}
			catch (Exception)
			{
				// The client went away; nothing to answer.
			}
		}
	}

	void Handle(HttpListenerContext context)
	{
		int status = 200;
		string body;
		if (context.Request.HttpMethod != "GET")
		{
			status = 405;
			body = "ERROR: GET only";
		}
		else
		{
			string rawUrl = context.Request.RawUrl ?? "";
			int question = rawUrl.IndexOf('?');
			NameValueCollection query = HttpUtility.ParseQueryString(question >= 0 ? rawUrl.Substring(question + 1) : "", Encoding.UTF8);
			body = Answer(query, out status);
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.OutputStream.Close();
	}

	string Answer(NameValueCollection query, out int status)
	{
		status = 400;
		string action = query["action"];
		int mode;
		if (!TryInt(query["mode"], out mode))
			return "ERROR: bad mode";
		if (action == "post")
		{
			int score;
			string name = query["name"];
			if (name == null)
				return "ERROR: no name";
			if (!TryInt(query["score"], out score))
				return "ERROR: bad score";
			lock (m_Lock)
			{
				m_Entries.Add(new Entry { Name = name.Replace("~", ""), Score = score, Mode = mode, Time = Now(), Order = m_NextOrder++ });
			}
			status = 200;
			return "OK";
		}
		if (action == "get")
		{
			int span;
			if (!TryInt(query["span"], out span) || span < 0 || span > 2)
				return "ERROR: bad span";
			DateTime now = Now();
			DateTime since = span == 1 ? now.AddDays(-7) : span == 2 ? now.AddHours(-24) : DateTime.MinValue;
			List<Entry> best;
			lock (m_Lock)
			{
				best = m_Entries
					.Where(e => e.Mode == mode && e.Time >= since)
					.OrderByDescending(e => e.Score)
					.ThenBy(e => e.Order)
					.Take(TopCount)
					.ToList();
			}
			status = 200;
			return string.Join("~", best.Select(e => e.Name + "~" + e.Score.ToString(CultureInfo.InvariantCulture)));
		}
		return "ERROR: unknown action";
	}

	static bool TryInt(string text, out int value)
	{
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
	}

	public void Dispose()
	{
		HttpListener listener = m_Listener;
		if (listener == null)
			return;
		m_Listener = null;
		try
		{
			listener.Stop();
		}
		finally
		{
			listener.Close();
		}
		if (m_Thread != null && m_Thread != Thread.CurrentThread)
			m_Thread.Join(5000);
		m_Thread = null;
	}
}
