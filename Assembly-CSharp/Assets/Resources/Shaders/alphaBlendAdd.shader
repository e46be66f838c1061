// Placeholder of the additive alpha blend shader DrawTexture looks up by name.
