using System.Collections.Generic;
using UnityEngine;

// It's a bag which keeps random items based on their assigned
// counts. Once an item is picked from the bag it's guaranteed
// that the rest will be in line with the given counts.
public class DalBucket<T>
{
    /// <summary>
    /// One entry per Add call. number is how many picks are left for it in the current round.
    /// </summary>
    private struct Element
    {
        public T element;
        public int number;
    }

    T buffer;
    /// <summary>
    /// pickList is the current round, and list keeps the starting counts used to refill it.
    /// </summary>
    readonly List<Element> pickList = new List<Element>();
    readonly List<Element> list = new List<Element>();
    bool bufferEmpty = true;

    public DalBucket()
    {
        
    }

    // Adds an element to the bucket the given number of times.
    public void Add(T element, int number)
    {
        // A count of zero adds nothing.
        if (number == 0) return;
        
        list.Add(new Element { element = element, number = number});
        pickList.Add(new Element { element = element, number = number});
    }

    // Chooses a random element and removes it from the bucket.
    public T PickRandom()
    {
        // stick with the buffer element (taken by Peek)
        if (!bufferEmpty)
        {
            // A peeked element counts as already drawn from the round.
            bufferEmpty = true;
            return buffer;
        }

        // refill
        if(pickList.Count == 0)
            foreach (Element e in list)
                pickList.Add(e);

        // Entries are chosen with equal chance whatever their count. E.g. after Add(a,3) and
        // Add(b,1), a round of four picks yields a three times and b once, but the first pick is a
        // or b at 50% each.
        var pIdx = Random.Range(0, pickList.Count);
        var pElement = pickList[pIdx];

        // Element is a struct, so the decremented copy must be written back.
        pElement.number --;
        if(pElement.number <= 0)
            pickList.RemoveAt(pIdx);
        else
            pickList[pIdx] = pElement;
        
        return pElement.element;
    }

    // Looks up the next element without removing it.
    public T Peek()
    {
        if (!bufferEmpty)
            return buffer;

        buffer = PickRandom();
        bufferEmpty = false;

        return buffer;
    }

    public void Reset()
    {
        // Starts a new round with every original count.
        pickList.Clear();
        foreach (Element e in list)
            pickList.Add(e);
    }
}
