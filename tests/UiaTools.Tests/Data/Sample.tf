# transcript: make a part with one extrusion
'Create a part
' Begin sketch block
SketchLine 0 0 10 0

   # indented comment
'Extrude the profile
Extrude 10
