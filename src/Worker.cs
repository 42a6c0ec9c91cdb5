using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// 后台工作线程：按投递顺序执行任务，退出游戏时 Destroy 结束线程
/// </summary>
public class Worker
{
    private static Worker _ins;
    public static Worker Ins
    {
        get
        {
            if (_ins == null)
                _ins = new Worker();
            return _ins;
        }
    }

    private readonly Queue<Action> _jobs = new Queue<Action>();
    private Thread _thread;
    private bool _running;

    public void Post(Action job)
    {
        lock (_jobs)
        {
            if (_thread == null)
            {
                _running = true;
                _thread = new Thread(Run);
                _thread.IsBackground = true;
                _thread.Start();
            }
            _jobs.Enqueue(job);
            Monitor.Pulse(_jobs);
        }
    }

    private void Run()
    {
        while (true)
        {
            Action job;
            lock (_jobs)
            {
                while (_running && _jobs.Count == 0)
                    Monitor.Wait(_jobs);
                if (!_running)
                    return;
                job = _jobs.Dequeue();
            }
            try
            {
                job();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public void Destroy()
    {
        lock (_jobs)
        {
            _running = false;
            _jobs.Clear();
            Monitor.Pulse(_jobs);
        }
        _thread = null;
        _ins = null;
    }
}
