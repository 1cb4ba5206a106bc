using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using VELNONOR.Chassis.Core.Exceptions;

namespace ChassisExample.Controllers.V1
{
    public class Note
    {
        public int Id { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        public string Text { get; set; }
    }

    // The notes, one store for the whole host (a singleton of the StructureMap container).
    public class NoteStore : ConcurrentDictionary<int, Note>
    {
    }

    // The chassis filters turn the exceptions into 404, 409 and 400 replies, and an invalid body into a 400.
    [ApiController]
    [Route("api/v{version:apiVersion}/notes")]
    public class NotesController : ControllerBase
    {
        private readonly NoteStore Notes;

        public NotesController(NoteStore notes) => Notes = notes;

        [HttpGet("{id}")]
        public Note Get(int id) => Notes.TryGetValue(id, out var note) ? note : throw new NotFoundException($"Note {id} not found.");

        [HttpPost]
        public IActionResult Post(Note note)
        {
            if (note.Id <= 0)
                throw new ValidationException(new Dictionary<string, string[]> { ["Id"] = new[] { "Id must be positive." } });
            if (!Notes.TryAdd(note.Id, note))
                throw new AlreadyExistsException($"Note {note.Id} already exists.");
            return CreatedAtAction(nameof(Get), new { id = note.Id, version = "1" }, note);
        }
    }
}
